// Stand-in for the Unity engine: Transform, RectTransform, RectTransformUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // World position is the parent's position plus the local position: parent rotation and
    // scale do not move children (rotation itself does compose down the hierarchy).
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform parent) => SetParent(parent, true);

        // By default the world position and rotation stay as they were.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
                return;
            for (var t = parent; t != null; t = t.parentT)
                if (ReferenceEquals(t, this))
                    return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentT != null)
            {
                go.sceneOf = parentT.go.scene;
                Engine.RemoveRef(parentT.kids, this);
            }
            parentT = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.SyncTree(go);
        }

        public void SetAsLastSibling()
        {
            if (parentT == null)
                return;
            Engine.RemoveRef(parentT.kids, this);
            parentT.kids.Add(this);
        }

        // Moves in this transform's own axes (rotation applied, scale not).
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * Vector3.Scale(localScale, position);

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (position - this.position);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        // Swaps this Transform for a RectTransform keeping its values and links.
        internal RectTransform BecomeRect()
        {
            var r = new RectTransform { go = go, localPosition = localPosition, localRotation = localRotation, localScale = localScale, parentT = parentT, kids = kids };
            if (parentT != null)
                parentT.kids[parentT.kids.FindIndex(t => ReferenceEquals(t, this))] = r;
            foreach (var k in kids)
                k.parentT = r;
            go.comps[go.comps.FindIndex(c => ReferenceEquals(c, this))] = r;
            dead = true;
            return r;
        }
    }

    // Anchors are taken at the parent's centre: anchoredPosition is the local x, y.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        // The screen point on the rectangle's plane, in its local space. Without a camera (an
        // overlay canvas) world units are screen pixels.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
