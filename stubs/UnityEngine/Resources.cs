// Stand-in of the Unity engine: Resources, assets loaded from the Resources folder beside the program.
// <path>.png -> Texture2D, .mesh -> Mesh ("x y z" a line), .mat -> Material ("color r g b a"),
// .prefab -> GameObject template (XML, see Prefab.cs), any other file -> TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static string s_Root;
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		// The Resources folder; by default "Resources" in the program's folder.
		public static string root
		{
			get { return s_Root ?? Path.Combine(Application.BaseDirectory, "Resources"); }
			set { s_Root = value; }
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			List<string> files = new List<string>();
			foreach (string f in Files(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) == name)
					files.Add(f);
			}
			if (files.Count == 0)
			{
				foreach (string f in Files(dir))
				{
					if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
						files.Add(f);
				}
			}
			foreach (string f in files)
			{
				if (systemTypeInstance.IsAssignableFrom(KindOf(f)))
					return LoadFile(f);
			}
			return null;
		}

		// Every asset of the type in the folder and its subfolders.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(root, path);
			if (Directory.Exists(dir))
				CollectAll(dir, systemTypeInstance, list);
			return list.ToArray();
		}

		static void CollectAll(string dir, Type type, List<Object> list)
		{
			foreach (string f in Files(dir))
			{
				if (type.IsAssignableFrom(KindOf(f)))
					list.Add(LoadFile(f));
			}
			string[] dirs = Directory.GetDirectories(dir);
			Array.Sort(dirs, StringComparer.Ordinal);
			foreach (string d in dirs)
				CollectAll(d, type, list);
		}

		static string[] Files(string dir)
		{
			List<string> list = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
			{
				if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					list.Add(f);
			}
			list.Sort(StringComparer.Ordinal);
			return list.ToArray();
		}

		static Type KindOf(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					return typeof(Texture2D);
				case ".mesh":
					return typeof(Mesh);
				case ".mat":
					return typeof(Material);
				case ".prefab":
					return typeof(GameObject);
				default:
					return typeof(TextAsset);
			}
		}

		// The same asset object for the same file, as Unity.
		static Object LoadFile(string file)
		{
			Object cached;
			if (s_Cache.TryGetValue(file, out cached) && cached != null)
				return cached;
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			Type kind = KindOf(file);
			if (kind == typeof(Texture2D))
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(file));
				asset = tex;
			}
			else if (kind == typeof(Mesh))
				asset = LoadMesh(file);
			else if (kind == typeof(Material))
				asset = LoadMaterial(file);
			else if (kind == typeof(GameObject))
				asset = Prefab.Load(file, name);
			else
				asset = TextAsset.FromBytes(name, File.ReadAllBytes(file));
			asset.name = name;
			s_Cache[file] = asset;
			return asset;
		}

		static float[] Numbers(string line)
		{
			string[] parts = line.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
			List<float> list = new List<float>();
			foreach (string p in parts)
			{
				float f;
				if (float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					list.Add(f);
			}
			return list.ToArray();
		}

		static Mesh LoadMesh(string file)
		{
			List<Vector3> vertices = new List<Vector3>();
			foreach (string line in File.ReadAllLines(file))
			{
				float[] n = Numbers(line);
				if (n.Length >= 3)
					vertices.Add(new Vector3(n[0], n[1], n[2]));
			}
			Mesh mesh = new Mesh();
			mesh.vertices = vertices.ToArray();
			return mesh;
		}

		static Material LoadMaterial(string file)
		{
			// Every material here gets the Diffuse shader and only a colour, whereas a Unity
			// material asset keeps the shader and all the properties it was saved with.
			Material mat = new Material(Shader.Find("Diffuse"));
			foreach (string line in File.ReadAllLines(file))
			{
				string t = line.Trim();
				if (t.StartsWith("color"))
				{
					float[] n = Numbers(t.Substring(5));
					if (n.Length >= 3)
						mat.color = new Color(n[0], n[1], n[2], n.Length >= 4 ? n[3] : 1f);
				}
			}
			return mat;
		}

		internal static void ClearCache()
		{
			s_Cache.Clear();
		}
	}
}
