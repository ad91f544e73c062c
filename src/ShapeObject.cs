/*
 * Draws a wireframe with immediate-mode GL lines in this object's local space. A positive diameter
 * draws a circle in the XZ plane; otherwise it draws the twelve edges of the box spanned by min
 * and max. Awake sizes the circle vertex buffer, Refresh fills it and OnRenderObject reads it on
 * every render. The class also runs in edit mode, where Update refills the buffer every frame so
 * inspector changes show at once; in play mode it is filled only once, at Start.
 */
using UnityEngine;

[ExecuteInEditMode]

public class ShapeObject : MonoBehaviour
{
    public Vector3 max;
    public Vector3 min;
    public float diameter;
    public Color shapeColor = Color.white;

    private Vector3[] _vertices;
    private float _unitAngle;

    void Awake()
    {
        // One segment's angle in radians. With 4 segments this is π/2, so the circle has vertices
        // at 0, 90, 180 and 270 degrees.
        _unitAngle = 2f * Mathf.PI / Common.numCircleSegment;
        _vertices = new Vector3[Common.numCircleSegment];
    }

    void Start()
    {
        Refresh();
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            Refresh();
        }
    }

    /// <summary>
    /// GL.Begin(GL.LINES) takes vertices in pairs, so every segment below is emitted as two
    /// separate vertices.
    /// </summary>
    void OnRenderObject()
    {
        Common.GetLineMaterial().SetPass(0);
        GL.PushMatrix();
        // Multiplying by localToWorldMatrix lets the vertices be given in local coordinates while
        // still following the object's position, rotation and scale.
        GL.MultMatrix(transform.localToWorldMatrix);
        GL.Begin(GL.LINES);
        GL.Color(shapeColor);

        if (diameter > 0)
        {
            // Joins each vertex to the next one; the pair after the loop closes the ring from the
            // last vertex back to the first.
            for (int i = 0; i < _vertices.Length - 1; ++i)
            {
                GL.Vertex(_vertices[i]);
                GL.Vertex(_vertices[i + 1]);
            }
            GL.Vertex(_vertices[_vertices.Length - 1]);
            GL.Vertex(_vertices[0]);
        }
        else
        {
            // Four edges lie on the max.y face, the next four on the min.y face, and the last four
            // are the vertical edges between the faces.
            GL.Vertex3(max.x, max.y, max.z);
            GL.Vertex3(max.x, max.y, min.z);

            GL.Vertex3(max.x, max.y, min.z);
            GL.Vertex3(min.x, max.y, min.z);

            GL.Vertex3(min.x, max.y, min.z);
            GL.Vertex3(min.x, max.y, max.z);

            GL.Vertex3(min.x, max.y, max.z);
            GL.Vertex3(max.x, max.y, max.z);

            GL.Vertex3(max.x, min.y, max.z);
            GL.Vertex3(max.x, min.y, min.z);

            GL.Vertex3(max.x, min.y, min.z);
            GL.Vertex3(min.x, min.y, min.z);

            GL.Vertex3(min.x, min.y, min.z);
            GL.Vertex3(min.x, min.y, max.z);

            GL.Vertex3(min.x, min.y, max.z);
            GL.Vertex3(max.x, min.y, max.z);

            GL.Vertex3(max.x, max.y, max.z);
            GL.Vertex3(max.x, min.y, max.z);

            GL.Vertex3(min.x, max.y, max.z);
            GL.Vertex3(min.x, min.y, max.z);

            GL.Vertex3(min.x, max.y, min.z);
            GL.Vertex3(min.x, min.y, min.z);

            GL.Vertex3(max.x, max.y, min.z);
            GL.Vertex3(max.x, min.y, min.z);
        }
        GL.End();
        GL.PopMatrix();
    }

    public void Refresh()
    {
        // With a diameter of zero or less, nothing is computed here, because the box is drawn
        // straight from min and max.
        if (diameter > 0)
        {
            float radius = diameter / 2.0f;
            for (int i = 0; i < _vertices.Length; ++i)
            {
                // Vertex i lies at angle i * _unitAngle on a circle of the given radius, with y
                // fixed at 0.
                _vertices[i].x = Mathf.Cos(_unitAngle * i) * radius;
                _vertices[i].y = 0;
                _vertices[i].z = Mathf.Sin(_unitAngle * i) * radius;
            }
        } 
    }

}
