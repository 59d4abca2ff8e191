/*
 * Moves a camera through a list of recorded poses (position, rotation and orthographic size) from
 * one normalized timeline value. Editor context-menu commands capture poses from the live camera
 * into Shots. UpdateByTimeLine maps a value from 0 to 1 onto one segment between two consecutive
 * shots and blends that pair with LerpShot. In Time mode each segment is weighted by its shot's
 * TimeToNext, and in Distance mode by the straight-line distance between shot positions.
 * GetFullDuration tells a player how long the whole clip should take. Obj is hidden on Awake and
 * is shown only between Active and Deactive.
 */
using System;
using System.Collections.Generic;
using StorySystem;
using UnityEngine;

public class CamClip : MonoBehaviour
{
    public GameObject Obj;
    public Transform CamT;
    public Camera Cam;
    /// <summary>
    /// Index of the shot that EditShot overwrites and SetShotDebug previews; it must lie within
    /// Shots or those commands throw.
    /// </summary>
    public int Debug_Shot;
    public List<Shot> Shots;
    [Header("Debug")]
    public bool IsDebugTimeLine;
    [Range(0, 1)]
    public float TimeLine;
    [Header("Settings")]
    public float DistanceMode_FullTime;
    public bool StartWithBlack;
    public bool EndWithBlack;
    public MoveType CurrentMode;

    private void OnValidate()
    {
        // Skipped in play mode, so inspector edits then leave Obj and the camera as runtime code
        // set them.
        if (Application.isPlaying)
            return;

        // Obj's visibility follows the debug toggle, so scrubbing TimeLine in the editor previews
        // the clip.
        Obj.SetActive(IsDebugTimeLine);

        if (IsDebugTimeLine)
            UpdateByTimeLine(TimeLine);
    }

    [ContextMenu("AddShot")]
    public void AddShot()
    {
        // The new shot copies the camera's current transform and zoom, with TimeToNext set to 1.
        Shot s = new Shot(Cam, CamT);
        Shots.Add(s);
        SetShot(s);
    }

    [ContextMenu("EditShot")]
    public void EditShot()
    {
        Shot s = new Shot(Cam, CamT);
        Shots[Debug_Shot] = s;
        SetShot(s);
    }

    [ContextMenu("SetShotDebug")]
    public void SetShotDebug()
    {
        Shot s = Shots[Debug_Shot];
        CamT.position = s.Pos;
        CamT.rotation = s.Rot;
        Cam.orthographicSize = s.Zoom;
    }

    private void Awake()
    {
        Obj.SetActive(false);
    }

    public void Active()
    {
        Obj.SetActive(true);
    }

    public void Deactive()
    {
        Obj.SetActive(false);
    }

    public float GetFullDuration()
    {
        switch (CurrentMode)
        {
            case MoveType.Time:
                float duration = 0;
                // There are only Count-1 segments, so the last shot's TimeToNext is not counted;
                // shots with TimeToNext 2, 3 and 5 give 2 + 3 = 5.
                for (int i = 0; i < Shots.Count - 1; i++)
                {
                    duration += Shots[i].TimeToNext;
                }
                return duration;

            case MoveType.Distance:
                return DistanceMode_FullTime;
        }
        // Fallback for a mode that neither case handles.
        return 1;
    }

    public void SetShot(Shot sh)
    {
        CamT.position = sh.GetPos();
        CamT.rotation = sh.GetRot();
        Cam.orthographicSize = sh.GetZoom();
    }

    [Serializable]
    public class Shot
    {
        public string Name;

        public Vector3 Pos;
        public Quaternion Rot;
        public float Zoom;

        public float TimeToNext;

        /// <summary>
        /// When set, the getters return the story camera's live pose instead of the stored values,
        /// so the shot follows that camera at the moment it is read.
        /// </summary>
        public bool GoToMainCamera;
        public Vector3 GetPos()
        {
            if (GoToMainCamera)
            {
                return Story_GamePlay.Instance.MyCamera.MyCameraT.position;
            }
            else return Pos;
        }
        public Quaternion GetRot()
        {
            if (GoToMainCamera)
            {
                return Story_GamePlay.Instance.MyCamera.MyCameraT.rotation;
            }
            else return Rot;
        }
        public float GetZoom()
        {
            if (GoToMainCamera)
            {
                return Story_GamePlay.Instance.MyCamera.MyCamera.orthographicSize;
            }
            else return Zoom;
        }

        public Shot(Camera cam, Transform tr)
        {
            Name = "Shot ";
            Pos = tr.position;
            Rot = tr.rotation;
            Zoom = cam.orthographicSize;
            TimeToNext = 1;
        }

    }

    public enum MoveType { Time, Distance }

    /// <summary>
    /// Segment-length buffer reused across calls and cleared at the start of each one.
    /// </summary>
    private List<float> _distances = new List<float>();
    public void UpdateByTimeLine(float f)
    {
        // With no shots the camera is left untouched; with one shot it is posed there whatever f
        // is.
        if (Shots.Count == 0)
            return;

        if (Shots.Count == 1)
        {
            SetShot(Shots[0]);
            return;
        }

        _distances.Clear();

        float fullDistance = 0;

        int ind = 0;

        float tempDis = 0;
        float min = 0;
        float max = 0;
        switch (CurrentMode)
        {
            case MoveType.Time:
                // Segment i runs from Shots[i] to Shots[i+1].
                for (int i = 0; i < Shots.Count - 1; i++)
                {
                    float d = Shots[i].TimeToNext;
                    _distances.Add(d);
                    fullDistance += d;
                }

                // Target point along the total length; Mathf.Lerp clamps f to 0..1.
                float mustHave = Mathf.Lerp(0, fullDistance, f);

                // Finds the first segment whose cumulative end reaches the target; for lengths 2,
                // 3, 5 and f = 0.5, mustHave is 5, segment 0 ends at 2, and segment 1 ends at 5,
                // so ind is 1, min 2, max 5 and fl = 1.
                for (int i = 0; i < _distances.Count; i++)
                {
                    if (mustHave <= (tempDis + _distances[i]))
                    {
                        ind = i;
                        min = tempDis;
                        max = tempDis + _distances[i];
                        break;
                    }
                    else tempDis += _distances[i];
                }

                // A zero-length segment has no span to divide, so f itself poses it.
                float fl = max > min ? (mustHave - min) / (max - min) : f;

                LerpShot(Shots[ind], Shots[ind + 1], fl);
                break;

            case MoveType.Distance:
                for (int i = 0; i < Shots.Count - 1; i++)
                {
                    // GetPos honours GoToMainCamera, so these distances are recomputed on every
                    // call from the current poses.
                    float d = Vector3.Distance(Shots[i].GetPos(), Shots[i + 1].GetPos());
                    _distances.Add(d);
                    fullDistance += d;
                }
                float mustHave2 = Mathf.Lerp(0, fullDistance, f);
                for (int i = 0; i < _distances.Count; i++)
                {
                    if (mustHave2 <= (tempDis + _distances[i]))
                    {
                        ind = i;
                        min = tempDis;
                        max = tempDis + _distances[i];
                        break;
                    }
                    else tempDis += _distances[i];
                }
                float fl2 = max > min ? (mustHave2 - min) / (max - min) : f;

                LerpShot(Shots[ind], Shots[ind + 1], fl2);
                break;
        }

        

    }

    /// <summary>
    /// Rotation uses Quaternion.Lerp, a normalized linear blend; position and zoom blend linearly
    /// with the same f.
    /// </summary>
    public void LerpShot(Shot s1, Shot s2, float f)
    {
        CamT.position = Vector3.Lerp(s1.GetPos(), s2.GetPos(), f);
        CamT.rotation = Quaternion.Lerp(s1.GetRot(), s2.GetRot(), f);
        Cam.orthographicSize = Mathf.Lerp(s1.GetZoom(), s2.GetZoom(), f);
    }

    
}
