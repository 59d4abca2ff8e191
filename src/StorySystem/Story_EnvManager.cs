/*
 * Switches between environments, each made of an object, camera limits, spawn points, an avatar
 * index and a camera profile index. SetEnv activates only the chosen environment's object, then
 * reconfigures the character and the camera through Story_GamePlay. Story_EnvBlock components add
 * and remove themselves in Blocks, and GetLimitedLeft and GetLimitedRight narrow a range by those
 * blocks. Instance is whichever manager ran Awake last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace StorySystem
{
    public class Story_EnvManager : MonoBehaviour
    {
        private static Story_EnvManager _refrence;

        public int CurrentEnv;
        public Env[] Envs;
        public List<Story_EnvBlock> Blocks;
        public MarketButton Button;
        public Transform Shagerd;
        public int LastEnv = -1;


        public static Story_EnvManager Instance
        {
            get
            {
                return _refrence;
            }
        }
        private void Awake()
        {
            _refrence = this;
        }

        public event Action<int> OnChangeEnv;

        public Story_Env GetEnv()
        {
            return Envs[CurrentEnv].Limit;
        }

        public void RefreshBlocks()
        {
            if (Story_GamePlay.Instance)
                Story_GamePlay.Instance.MyCharacter.RefreshEnv();
        }

        /// <summary>
        /// Returns the smallest of the given value and every Right block's Pos; with no such blocks
        /// the input comes back unchanged. Example: right 10 with Right blocks at 6 and 8 gives 6.
        /// </summary>
        public float GetLimitedRight(float right)
        {
            for (int i = 0; i < Blocks.Count; i++)
            {
                if (Blocks[i].BlockDirection == Story_EnvBlock.Direction.Right)
                {
                    right = Mathf.Min(right, Blocks[i].Pos);
                }
            }
            return right;
        }

        /// <summary>
        /// Mirror of GetLimitedRight: returns the largest of the given value and every Left block's
        /// Pos.
        /// </summary>
        public float GetLimitedLeft(float left)
        {
            for (int i = 0; i < Blocks.Count; i++)
            {
                if (Blocks[i].BlockDirection == Story_EnvBlock.Direction.Left)
                {
                    left = Mathf.Max(left, Blocks[i].Pos);
                }
            }
            return left;
        }

        [ContextMenu("SetCurrent")]
        public void SetCurrent()
        {
            SetEnv(CurrentEnv);
        }
        public void SetEnv(int n)
        {
            // The previous index is saved before it is overwritten, so the new environment can
            // pick the spawn point tied to where the character came from; n must be a valid index
            // into Envs.
            int last = CurrentEnv;
            CurrentEnv = n;
            for (int i = 0; i < Envs.Length; i++)
            {
                Envs[i].Obj.SetActive(i == n);
            }
            Story_GamePlay.Instance.MyCharacter.MyDriver.SetAvatar(Envs[CurrentEnv].AvatarIndex);
            Story_GamePlay.Instance.MyCharacter.RefreshEnv();

            // The point for the previous environment goes through GetDefaultPos, so a checkpoint
            // with a custom position replaces its x.
            Story_GamePlay.Instance.MyCharacter.Active(Story_GamePlay.Instance.GetDefaultPos(Envs[CurrentEnv].GetPoint(last)));
            Story_GamePlay.Instance.MyCamera.SetProfile(Envs[CurrentEnv].CamProfileIndex);
            Story_GamePlay.Instance.MyCamera.FixPos();
            LastEnv = last;
        }

        void Update()
        {
            // In debug builds, typing 1, 2 or 3 in this frame jumps to environment 0, 1 or 2.
            if (Debug.isDebugBuild)
            {
                if (Input.inputString.Contains("1"))
                {
                    SetEnv(0);
                }
                if (Input.inputString.Contains("2"))
                {
                    SetEnv(1);
                }
                if (Input.inputString.Contains("3"))
                {
                    SetEnv(2);
                }
            }
        }

        [System.Serializable]
        public class Env
        {
            public string Name;
            public GameObject Obj;
            public Story_Env Limit;
            public Vector3 DefaultPos;
            public bool IsLeaf;
            public int AvatarIndex;
            public int CamProfileIndex;
            public SceneEnum GamePlayScene;
            public Transform ShagerdPos;
            public SpawnPoint[] Points;

            /// <summary>
            /// Returns the Pos of the first spawn point whose EnvIndex equals last, or DefaultPos
            /// if none matches. Example: last 2 with points for 1 and 2 returns the second point's
            /// Pos.
            /// </summary>
            public Vector3 GetPoint(int last)
            {
                Debug.Log("Get last " + last);
                for (int i = 0; i < Points.Length; i++)
                {
                    if (Points[i].EnvIndex == last)
                    {
                        Debug.Log("Get point " + i + " , " + Points[i].Pos);
                        return Points[i].Pos;
                    }
                }
                Debug.Log("Get point defualt");
                return DefaultPos;
            }
            [System.Serializable]
            public class SpawnPoint
            {
                public int EnvIndex;
                public Vector3 Pos;
            }
        }
    }
}
