/*
 * Moves a camera each frame toward the sky or character target plus the current profile's offset,
 * and eases its orthographic size toward the profile's zoom. Target positions pass through
 * CheckPos, which keeps the view's horizontal edges inside the active environment's limits from
 * Story_EnvManager. Init and FixPos jump straight to the goal, while Update approaches it
 * gradually. Profiles must be non-empty and CurrentProfile a valid index, because every frame
 * reads Profiles[CurrentProfile].
 */
using UnityEngine;

namespace StorySystem
{
    public class Story_Camera : MonoBehaviour
    {
        public Transform CharacterPos;
        public Transform SkyPos;
        public Transform Camera;
        public Camera MyCamera;
        public Transform MyCameraT;
        public Vector3 Offset;
        public float FollowSpeed;
        public float ZoomSpeed;



        public enum Target
        {
            Sky,
            Character
        }

        private Target _currentTarget;

        private float currentFOV;


        private float height;
        private float width;

        /// <summary>
        /// Per-view settings: Offset is added to the target position, and Zoom is the orthographic
        /// size the camera aims for.
        /// </summary>
        [System.Serializable]
        public class Profile
        {
            public Vector3 Offset;
            public float Zoom;
        }

        public Profile[] Profiles;
        public int CurrentProfile;

        /// <summary>
        /// Width and height are measured from the orthographic size at start, then from the current
        /// profile's zoom at each clamp, so clamping and IsInCamera use the view the camera settles to.
        /// </summary>
        void Start()
        {
            height = MyCamera.orthographicSize * 2;
            width = height * MyCamera.aspect;
        }
        public void Init()
        {
            currentFOV = MyCamera.fieldOfView;
            Camera.position = CheckPos(GetTarget().position + GetCurrentProfile().Offset);
            MyCamera.orthographicSize = GetCurrentProfile().Zoom;
        }
        public void SetTarget(Target t)
        {
            _currentTarget = t;
        }

        public void Switch()
        {
            if (_currentTarget == Target.Character)
                SetTarget(Target.Sky);
            else
                SetTarget(Target.Character);
        }

        public void FixPos()
        {
            Camera.position = CheckPos(GetTarget().position + GetCurrentProfile().Offset);
            MyCamera.orthographicSize = GetCurrentProfile().Zoom;
        }
        /// <summary>
        /// Advances to the next profile and wraps to 0 after the last one; nothing is snapped, so
        /// Update eases into the new view.
        /// </summary>
        public void ChangePorfile()
        {
            CurrentProfile++;

            if (CurrentProfile > Profiles.Length - 1)
            {
                CurrentProfile = 0;
            }
        }
        /// <summary>
        /// Applies the new view at once through FixPos, unlike ChangePorfile.
        /// </summary>
        public void SetProfile(int profile)
        {
            CurrentProfile = profile;
            FixPos();
        }

        public void SetFOV(float f)
        {
            currentFOV = f;
        }

        public Transform GetTarget()
        {
            switch (_currentTarget)
            {
                case Target.Sky:
                    return SkyPos;
                case Target.Character:
                    return CharacterPos;
                default:
                    return Camera;
            }
        }
        /// <summary>
        /// Recomputes the view size from the profile zoom, then clamps x so both edges stay inside
        /// the limits. The right check runs before the left one, so the left limit wins when the
        /// view is wider than the range. Example: zoom 5 and aspect 1.6 give a width of 16; with
        /// limits 0 and 10, x 2 passes the right check, then 2 - 8 &lt; 0 moves it to 8.
        /// </summary>
        private Vector3 CheckPos(Vector3 p)
        {
            height = GetCurrentProfile().Zoom * 2;
            width = height * MyCamera.aspect;
            if (p.x + width / 2 > Story_EnvManager.Instance.GetEnv().RightLimit)
            {
                p.x = Story_EnvManager.Instance.GetEnv().RightLimit - width / 2;
            }
            if (p.x - width / 2 < Story_EnvManager.Instance.GetEnv().LeftLimit)
            {
                p.x = Story_EnvManager.Instance.GetEnv().LeftLimit + width / 2;
            }

            return p;
        }


        public Profile GetCurrentProfile()
        {
            return Profiles[CurrentProfile];
        }
        void Update()
        {
            // Lerp clamps its factor to 1, so when FollowSpeed * deltaTime reaches 1 or more the
            // camera lands on the goal in that frame.
            Camera.position = Vector3.Lerp(Camera.position, CheckPos(GetTarget().position + GetCurrentProfile().Offset), FollowSpeed * Time.deltaTime);
            MyCamera.orthographicSize = Mathf.Lerp(MyCamera.orthographicSize, GetCurrentProfile().Zoom, Time.deltaTime * ZoomSpeed);
        }

        /// <summary>
        /// A point exactly on an edge counts as inside; only x and y are compared.
        /// </summary>
        public bool IsInCamera(Vector3 pos)
        {
            if (pos.x > Camera.position.x + width / 2)
                return false;

            if (pos.x < Camera.position.x - width / 2)
                return false;

            if (pos.y > Camera.position.y + height / 2)
                return false;

            if (pos.y < Camera.position.y - height / 2)
                return false;

            return true;
        }
    }
}
