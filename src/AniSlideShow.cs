/*
 * Keeps an ordered list of slide events and a current position in it, and drives them one at a
 * time. Changing the position through currentIndex puts every event between the old and new
 * positions into a resting state before it enables and stages the new current event. Moving up
 * leaves those events at their start pose and hidden; moving down leaves them at their end pose
 * and shown. Play and DoneEventPlaying chain playback by stepping the position, downward by
 * default, and starting each event in turn, while NextSlide and PrevSlide step once without
 * chaining. The add, insert and remove methods edit the list and then renumber each event's Index
 * through SetEventIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AniSlideShow : MonoBehaviour
{
    /// <summary>
    /// Optional receiver of OnPlayingEventChanged, sent with the new current event each time
    /// chained playback advances; a receiver without that method is tolerated.
    /// </summary>
    public GameObject messageObject;

    [HideInInspector]
    public ArrayList eventOrders;

    /// <summary>
    /// True between Play and Stop; while set, DoneEventPlaying advances to the next event and
    /// position changes do not restage the new current event for editing.
    /// </summary>
    private bool _playing = false;
    /// <summary>
    /// Raised when reverse stepping moves past index 0; nothing in this class clears it.
    /// </summary>
    public bool _playDone = false;
    /// <summary>
    /// Position of the current event in eventOrders, with -1 meaning no current event.
    /// </summary>
    private int _indexEventOrder = -1;

    /// <summary>
    /// When true, playback and NextSlide step toward lower indices, starting from the last event
    /// when nothing is current; when false they step up and wrap to 0 after the last event.
    /// </summary>
    public bool reversePlaying = true;
    /// <summary>
    /// Copied into each event's PlaySpeed just before that event plays.
    /// </summary>
    public float _playSpeed = 1.0f;

    // Use this for initialization
    void Awake()
    {
        eventOrders = new ArrayList();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Drops entries that Unity reports as null, which includes destroyed components because the
    /// cast lets UnityEngine.Object equality apply, then clears the position if it now lies past
    /// the end.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < eventOrders.Count; i++)
        {
            AniSlideEvent evt = (AniSlideEvent)eventOrders[i];
            if (evt == null)
            {
                eventOrders.RemoveAt(i);
                // Step back so the element that shifted into slot i is checked too.
                --i;
            }
        }
        if (_indexEventOrder >= eventOrders.Count) _indexEventOrder = -1;
    }

    #region 속성
    public bool playing
    {
        get
        {
            return _playing;
        }
    }

    public int eventCount
    {
        get
        {
            return eventOrders.Count;
        }
    }

    /// <summary>
    /// Event just before the current one, or null when there is none, including when the position
    /// is 0 or -1.
    /// </summary>
    public AniSlideEvent prevEvent
    {
        get
        {
            int prevIndex = _indexEventOrder - 1;
            if (prevIndex < 0 || prevIndex >= eventOrders.Count)
                return null;
            return (AniSlideEvent)eventOrders[prevIndex];
        }
    }
    public AniSlideEvent currentEvent
    {
        get
        {
            if (_indexEventOrder < 0 || _indexEventOrder >= eventOrders.Count)
                return null;
            return (AniSlideEvent)eventOrders[_indexEventOrder];
        }
        set
        {
            // An event not in the list gives IndexOf -1, so the position becomes none and the
            // currentIndex setter rolls back each event from the old position down to 0.
            currentIndex = eventOrders.IndexOf(value);
        }
    }

    /// <summary>
    /// Walks the stored position backward until it sits on a Move event and returns that event, or
    /// null once the position leaves the list, so the getter itself changes _indexEventOrder.
    /// Example: events [Move, Visible, Visible] at position 2 leave the position at 0 and return
    /// the Move.
    /// </summary>
    public AniSlideEvent currentMoveEvent
    {
        get
        {
            if (_indexEventOrder < 0 || _indexEventOrder >= eventOrders.Count)
                return null;

            AniSlideEvent nowEvent = (AniSlideEvent)eventOrders[_indexEventOrder];

            if (nowEvent.type != AniSlideEvent.Type.Move)
            {
                _indexEventOrder--;
                return currentMoveEvent;
            }

            return nowEvent;
        }
        set
        {
            // Non-Move values are ignored and the position stays where it was.
            if (value.type == AniSlideEvent.Type.Move)
            {
                currentIndex = eventOrders.IndexOf(value);
            }
        }
    }

    /// <summary>
    /// Mirror of currentMoveEvent: walks the stored position forward past Move events to the first
    /// non-Move event, changing _indexEventOrder, and returns null past the end. For [Visible,
    /// Move, Move] at position 1 the position ends at 3 and the result is null.
    /// </summary>
    public AniSlideEvent currentHideEvent
    {
        get
        {
            if (_indexEventOrder < 0 || _indexEventOrder >= eventOrders.Count)
                return null;

            AniSlideEvent nowEvent = (AniSlideEvent)eventOrders[_indexEventOrder];

            if (nowEvent.type == AniSlideEvent.Type.Move)
            {
                _indexEventOrder++;
                return currentHideEvent;
            }

            return nowEvent;
        }
        set
        {
            // Move values are ignored and the position stays where it was.
            if (value.type != AniSlideEvent.Type.Move)
            {
                currentIndex = eventOrders.IndexOf(value);
            }
        }
    }

    /// <summary>
    /// Event after the current one; with no current event (-1) this is the first event, and at the
    /// last event it is null.
    /// </summary>
    public AniSlideEvent nextEvent
    {
        get
        {
            int nextIndex = _indexEventOrder + 1;

            if (nextIndex < 0 || nextIndex >= eventOrders.Count)
                return null;
            return (AniSlideEvent)eventOrders[nextIndex];
        }
    }

    /// <summary>
    /// Setting moves the position and brings the events in between to a resting state. Values at or
    /// past eventCount become -1. Example: moving from 1 to 4 disables events 1, 2 and 3, putting
    /// Move events at their start pose with paths hidden and hiding Visible ones. Moving from 4 to
    /// 1 disables events 4, 3 and 2, putting Move events at their end pose and showing Visible
    /// ones. The new current event is then enabled.
    /// </summary>
    public int currentIndex
    {
        get
        {
            return _indexEventOrder;
        }
        set
        {
            if (value >= eventCount)
            {
                value = -1;
            }

            AniSlideEvent e;

            if (_indexEventOrder < value)
            {
                int start = _indexEventOrder;
                // From none (-1), the forward walk starts at event 0.
                if (start < 0) start = 0;

                for (int i = start; i < value; ++i)
                {
                    e = (AniSlideEvent)eventOrders[i];
                    e.enabled = false;

                    switch (e.type)
                    {
                        case AniSlideEvent.Type.Move:
                            e.LoadStartMove();
                            e.visiblePath = false;
                            break;

                        case AniSlideEvent.Type.Visible:
                            e.Hide();
                            break;

                        case AniSlideEvent.Type.VisibleAll:
                            e.HideAll();
                            break;
                    }
                }
            }
            else if (_indexEventOrder > value)
            {
                int start = 0;
                // An exception anywhere in the backward walk is logged with the index reached and
                // ends the walk early, and the new position is still stored below.
                try
                {
                    // Walks from the old position down to, but not including, the new one, so the
                    // new current event itself is left for the staging below.
                    for (int i = value, s = _indexEventOrder; s > i; --s)
                    {
                        start = s;
                        e = (AniSlideEvent)eventOrders[s];
                        e.enabled = false;
                        switch (e.type)
                        {
                            case AniSlideEvent.Type.Move:
                                e.LoadEndMove();
                                e.visiblePath = false;
                                break;

                            case AniSlideEvent.Type.Visible:
                                e.Show();
                                break;

                            case AniSlideEvent.Type.VisibleAll:
                                e.ShowAll();
                                break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log("index : " + start + ", exception : " + ex.Message);
                }
            }

            // Stored before currentEvent is read so that the staging below acts on the new
            // position; -1 leaves nothing to stage.
            _indexEventOrder = value;
            e = currentEvent;

            if (e != null)
            {
                e.enabled = true;

                // Only when idle is the event restaged for editing: LoadView runs, Move events go
                // to their start pose and are shown with their path, and Visible events are
                // hidden. During playback only the path is hidden, because DoneEventPlaying plays
                // the event right after.
                if (!_playing)
                {
                    e.LoadView();
                    switch (e.type)
                    {
                        case AniSlideEvent.Type.Move:
                            e.LoadStartMove();
                            e.Show();
                            e.visiblePath = true;
                            break;

                        case AniSlideEvent.Type.Visible:
                            e.Hide();
                            break;

                        case AniSlideEvent.Type.VisibleAll:
                            e.HideAll();
                            break;
                    }
                }
                else
                {
                    e.visiblePath = false;
                }
            }
        }
    }

    /// <summary>
    /// Same position change as currentIndex, except that the idle restaging skips LoadView and
    /// exceptions from the backward walk are not caught.
    /// </summary>
    public int currentIndexNC
    {
        get
        {
            return _indexEventOrder;
        }
        set
        {
            if (value >= eventCount)
            {
                value = -1;
            }

            AniSlideEvent e;

            if (_indexEventOrder < value)
            {
                int start = _indexEventOrder;
                if (start < 0) start = 0;

                for (int i = start; i < value; ++i)
                {
                    e = (AniSlideEvent)eventOrders[i];
                    e.enabled = false;

                    switch (e.type)
                    {
                        case AniSlideEvent.Type.Move:
                            e.LoadStartMove();
                            e.visiblePath = false;
                            break;

                        case AniSlideEvent.Type.Visible:
                            e.Hide();
                            break;

                        case AniSlideEvent.Type.VisibleAll:
                            e.HideAll();
                            break;
                    }
                }
            }
            else if (_indexEventOrder > value)
            {
                for (int i = value, s = _indexEventOrder; s > i; --s)
                {
                    e = (AniSlideEvent)eventOrders[s];
                    e.enabled = false;
                    switch (e.type)
                    {
                        case AniSlideEvent.Type.Move:
                            e.LoadEndMove();
                            e.visiblePath = false;
                            break;

                        case AniSlideEvent.Type.Visible:
                            e.Show();
                            break;

                        case AniSlideEvent.Type.VisibleAll:
                            e.ShowAll();
                            break;
                    }
                }

            }

            _indexEventOrder = value;
            e = currentEvent;

            if (e != null)
            {
                e.enabled = true;

                if (!_playing)
                {
                    switch (e.type)
                    {
                        case AniSlideEvent.Type.Move:
                            e.LoadStartMove();
                            e.Show();
                            e.visiblePath = true;
                            break;

                        case AniSlideEvent.Type.Visible:
                            e.Hide();
                            break;

                        case AniSlideEvent.Type.VisibleAll:
                            e.HideAll();
                            break;
                    }
                }
                else
                {
                    e.visiblePath = false;
                }

            }

        }
    }

    #endregion

    #region 이벤트핸들러

    /// <summary>
    /// Advances chained playback: it computes the next position from reversePlaying, moves there
    /// through currentIndex and starts that event. Reverse example with 3 events: from -1 the step
    /// gives -2, which wraps to 2, then the steps give 1 and 0, and from 0 the step hits -1, which
    /// sets _playDone and ends the chain. Forward playback wraps from the last event to 0 and so
    /// repeats until Stop.
    /// </summary>
    void DoneEventPlaying(AniSlideEvent e)
    {
        if (_playing)
        {
            int nextIndex = _indexEventOrder;

            if (reversePlaying)
            {
                --nextIndex;

                if (nextIndex < -1)
                {
                    nextIndex = eventOrders.Count - 1;

                }
                else if (nextIndex == -1)
                {
                    _playDone = true;
                    return;
                }

            }
            else
            {
                ++nextIndex;
                if (nextIndex >= eventOrders.Count)
                {
                    nextIndex = 0;
                }
            }

            currentIndex = nextIndex;

            currentEvent.PlaySpeed = _playSpeed;
            currentEvent.Play();

            if (messageObject != null)
                messageObject.SendMessage("OnPlayingEventChanged", currentEvent, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // When not playing, reassigning the same position runs neither walk but re-enables and
            // restages the current event.
            currentIndex = currentIndex;
        }
    }

    #endregion

    #region 조작

    /// <summary>
    /// Appends the given events, then removes null entries; entries are compared as object here, so
    /// only true null references are dropped. The position is reset to none, and Index values are
    /// not renumbered.
    /// </summary>
    public void AddEvents(AniSlideEvent[] events)
    {
        eventOrders.AddRange(events);

        // NULL INSTANCE 처리
        for (int i = eventOrders.Count, j = 0; j < i; ++j)
        {
            if (eventOrders[j] == null)
            {
                // j-- and i-- keep the scan on the element that shifted into slot j and on the
                // shrunken count.
                eventOrders.RemoveAt(j--);
                i--;
            }
        }

        _indexEventOrder = -1;
    }

    /// <summary>
    /// Creates a new event component on go and inserts it at the current position, pushing the
    /// current event one slot up so that the stored position now names the new event; with no
    /// current event the new one is appended.
    /// </summary>
    public AniSlideEvent InsertEvent(GameObject go, AniSlideEvent.Type type)
    {
        AniSlideEvent instance = go.AddComponent<AniSlideEvent>();
        instance.master = this;
        instance.Initialize(type);

        if (_indexEventOrder >= 0)
            eventOrders.Insert(_indexEventOrder, instance);
        else
            eventOrders.Add(instance);

        SetEventIndex();
        return instance;
    }

    /// <summary>
    /// Places an existing event at a_index, where eventCount itself means append; an out-of-range
    /// index or an event already in the list returns false. Index values are not renumbered.
    /// </summary>
    public bool InsertEvent(int a_index, AniSlideEvent a_event)
    {
        if (a_index < 0 || a_index > eventCount)
            return false;
        if (eventOrders.Contains(a_event))
            return false;
        eventOrders.Insert(a_index, a_event);
        return true;
    }

    /// <summary>
    /// Chooses the slot right after the current event: with position 1 of 4 events the new one
    /// lands at 2. With no current event it goes to the front, and after the last event it is
    /// appended.
    /// </summary>
    public AniSlideEvent AddEvent(GameObject go, AniSlideEvent.Type type)
    {
        AniSlideEvent instance;

        if (_indexEventOrder >= 0 && _indexEventOrder < eventOrders.Count - 1)
            instance = AddEvent(go, type, _indexEventOrder + 1);
        else if (_indexEventOrder == -1)
            instance = AddEvent(go, type, 0);
        else
            instance = AddEvent(go, type, eventOrders.Count);

        return instance;
    }

    public AniSlideEvent AddEvent(GameObject go, AniSlideEvent.Type type, int eventIndex)
    {
        AniSlideEvent instance = go.AddComponent<AniSlideEvent>();
        instance.master = this;
        instance.Initialize(type);

        // Any index outside the list, including eventOrders.Count, appends.
        if (eventIndex >= 0 && eventIndex < eventOrders.Count)
            eventOrders.Insert(eventIndex, instance);
        else
            eventOrders.Add(instance);

        SetEventIndex();
        return instance;
    }

    /// <summary>
    /// Inserts at the front by default.
    /// </summary>
    public AniSlideEvent MakeEvent(GameObject go, AniSlideEvent.Type type)
    {
        return MakeEvent(go, type, 0);
    }

    /// <summary>
    /// Like AddEvent, but initialised with InitializeAuto; a negative a_index keeps the event out
    /// of the list and only stores that value as its Index.
    /// </summary>
    public AniSlideEvent MakeEvent(GameObject go, AniSlideEvent.Type type, int a_index)
    {
        AniSlideEvent instance = go.AddComponent<AniSlideEvent>();
        instance.master = this;
        instance.InitializeAuto(type);

        if (a_index >= 0)
        {
            eventOrders.Insert(a_index, instance);
            SetEventIndex();
        }
        else
            instance.Index = a_index;

        return instance;
    }

    /// <summary>
    /// Removes e if it is listed and destroys that component at once; an unlisted e only triggers
    /// the position check. Only a position that now lies past the end is reset to -1; otherwise the
    /// number is kept as it is.
    /// </summary>
    public void RemoveEvent(AniSlideEvent e)
    {
        if (e == null)
            return;

        Debug.Log("_indexEventOrder a: " + _indexEventOrder);

        int num = eventOrders.IndexOf(e);

        if (num >= 0)
        {
            eventOrders.RemoveAt(num);
            DestroyImmediate(e);
        }

        Debug.Log("_indexEventOrder b: " + _indexEventOrder);

        if (_indexEventOrder >= eventOrders.Count)
        {
            _indexEventOrder = -1;
        }

        Debug.Log("_indexEventOrder c: " + _indexEventOrder);

        SetEventIndex();
    }

    /// <summary>
    /// Removes the current event after letting it clean up through DestroyEvent. The same position
    /// then names the event that followed, or becomes -1 when the last event was removed.
    /// </summary>
    public void RemoveEvent()
    {
        Debug.Log("_indexEventOrder a: " + _indexEventOrder);

        AniSlideEvent e = currentEvent;

        if (e == null)
            return;

        e.DestroyEvent();
        eventOrders.RemoveAt(_indexEventOrder);
        DestroyImmediate(e);

        Debug.Log("_indexEventOrder b: " + _indexEventOrder);

        if (_indexEventOrder >= eventOrders.Count)
        {
            _indexEventOrder = -1;
        }


        Debug.Log("_indexEventOrder c: " + _indexEventOrder);

        SetEventIndex();
    }

    /// <summary>
    /// Deletes every event after the current one, or all events when nothing is current; the
    /// current event and those before it stay.
    /// </summary>
    public void RemoveBelowEvent()
    {
        if (_indexEventOrder < 0)
        {
            RemoveEventAll();
        }
        else
        {
            int i = _indexEventOrder + 1;
            // i is not advanced, because RemoveAt shifts the next event into slot i.
            while (i < eventOrders.Count)
            {
                AniSlideEvent e = (AniSlideEvent)eventOrders[i];
                e.DestroyEvent();
                eventOrders.RemoveAt(i);
                DestroyImmediate(e);
            }
        }

    }

    /// <summary>
    /// Empties the list front to back, skipping DestroyEvent for entries Unity reports as null or
    /// destroyed, then clears the position.
    /// </summary>
    public void RemoveEventAll()
    {
        if (eventOrders.Count == 0)
            return;

        while (eventOrders.Count > 0)
        {
            AniSlideEvent e = (AniSlideEvent)eventOrders[0];

            if (e == null)
            {
                eventOrders.RemoveAt(0);
                continue;
            }

            e.DestroyEvent();
            eventOrders.RemoveAt(0);
            DestroyImmediate(e);
        }
        _indexEventOrder = -1;
    }

    /// <summary>
    /// Bounds-checked read that returns null for any index outside the list.
    /// </summary>
    public AniSlideEvent GetEvent(int index)
    {
        AniSlideEvent e = null;
        if (index > -1 && index < eventOrders.Count)
            e = (AniSlideEvent)eventOrders[index];

        return e;
    }
    #endregion

    #region 기초 에니메이션

    /// <summary>
    /// Needs at least one event; the playing flag is set first so that DoneEventPlaying takes its
    /// advancing branch and starts the first event.
    /// </summary>
    public void Play()
    {
        if (eventCount > 0)
        {
            _playing = true;

            DoneEventPlaying(null);
        }
    }
    /// <summary>
    /// Only clears the flag, so the chain stops at the next DoneEventPlaying; nothing here halts
    /// the event that is already running.
    /// </summary>
    public void Stop()
    {
        _playing = false;
    }
    #endregion

    /// <summary>
    /// Steps one event in the playback direction with the same rules as DoneEventPlaying, and plays
    /// it once with PlayOnce(false) whether or not chained playback is on.
    /// </summary>
    public void NextSlide()
    {
        int nextIndex = _indexEventOrder;

        if (reversePlaying)
        {
            --nextIndex;

            if (nextIndex < -1)
            {
                nextIndex = eventOrders.Count - 1;
            }
            else if (nextIndex == -1)
            {
                _playDone = true;
                return;
            }

        }
        else
        {
            ++nextIndex;
            if (nextIndex >= eventOrders.Count)
            {
                nextIndex = 0;
            }
        }

        currentIndex = nextIndex;

        currentEvent.PlaySpeed = _playSpeed;
        currentEvent.PlayOnce(false);
    }

    /// <summary>
    /// Steps one event against the playback direction. With reversePlaying true it moves up and
    /// wraps to 0 after the last event; otherwise it moves down and sets _playDone when passing 0.
    /// The event is then played once with PlayOnce(true).
    /// </summary>
    public void PrevSlide()
    {
        int nextIndex = _indexEventOrder;

        if (!reversePlaying)
        {
            --nextIndex;

            if (nextIndex < -1)
            {
                nextIndex = eventOrders.Count - 1;
            }
            else if (nextIndex == -1)
            {
                _playDone = true;
                return;
            }

        }
        else
        {
            ++nextIndex;
            if (nextIndex >= eventOrders.Count)
            {
                nextIndex = 0;
            }
        }

        currentIndex = nextIndex;

        // Move events are put at their start pose before PlayOnce(true) and at their end pose as
        // soon as that call returns.
        if (currentEvent.type == AniSlideEvent.Type.Move)
        {
            currentEvent.LoadStartMove();
        }
        currentEvent.PlaySpeed = _playSpeed;
        currentEvent.PlayOnce(true);
        if (currentEvent.type == AniSlideEvent.Type.Move)
        {
            currentEvent.LoadEndMove();
        }

    }

    #region 디버깅용
    /// <summary>
    /// Writes each event's list position into its Index; IndexOf gives the first occurrence, so a
    /// duplicate entry would get the earlier position.
    /// </summary>
    public void SetEventIndex()
    {
        foreach (AniSlideEvent e in eventOrders)
            e.Index = eventOrders.IndexOf(e);
    }
    public void SetEventIndex(AniSlideEvent a_event)
    {
        a_event.Index = eventOrders.IndexOf(a_event);
    }

    /// <summary>
    /// An event not in the list gives IndexOf -1, so nextIndex is 0 and fails the &gt; 0 test; the
    /// last event also gives null.
    /// </summary>
    public AniSlideEvent NextEvent(AniSlideEvent a_event)
    {
        AniSlideEvent r = null;
        if (a_event == null)
            return r;

        int nextIndex = eventOrders.IndexOf(a_event) + 1;
        if (nextIndex > 0 && nextIndex < eventOrders.Count)
            r = (AniSlideEvent)eventOrders[nextIndex];

        return r;
    }

    /// <summary>
    /// Null for the first event (prevIndex -1) and for an unlisted one (prevIndex -2).
    /// </summary>
    public AniSlideEvent PrevEvent(AniSlideEvent a_event)
    {
        AniSlideEvent r = null;
        if (a_event == null)
            return r;

        int prevIndex = eventOrders.IndexOf(a_event) - 1;
        if (prevIndex >= 0 && prevIndex < eventOrders.Count)
            r = (AniSlideEvent)eventOrders[prevIndex];

        return r;
    }

    /// <summary>
    /// Same result as SetEventIndex, but it uses the loop counter, so every slot gets its own
    /// position.
    /// </summary>
    public void SetShowIndex()
    {
        for (int i = 0; i < eventCount; ++i)
        {
            ((AniSlideEvent)eventOrders[i]).Index = i;
        }
    }


    #endregion
}
