/*
 * Static helpers for the puzzle code: shaking a transform with a tween, spawning image objects,
 * config lookup with a fallback, small array and list utilities, particle system cleanup, colors
 * chosen by level, and a seconds timestamp. The class holds no state. The sort, shuffle and
 * max-index helpers change the passed collection in place, and the destroy helpers go through
 * GameObjectHelper.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public class Helper
    {
        public static void ShakeObject(GameObject gameObject,float angleZ,float time,Ease ease,System.Action stopAction)
        {
            // The object is first rotated back by half the angle. Each tween callback then rotates
            // it by the full angle and flips the sign, so it swings evenly around its start. The
            // completion step rotates by half of whatever angle is left, which returns it to its
            // original rotation whether the callback ran an odd or even number of times, or never.
            Vector3 angle = new Vector3(0,0,angleZ);
            gameObject.transform.Rotate(-angle / 2);
            SDK.TweenBase.DoValueActing((value) =>
            {
                gameObject.transform.Rotate(angle);
                angle = -angle;
            },0,0,time,ease,0,()=>{
                gameObject.transform.Rotate(angle / 2);
                stopAction?.Invoke();
            });
        }

        public static GameObject SpawnImage(string name,string path,Transform parent,Vector3 localPositon,Vector3 size)
        {
            GameObject gameObject = new GameObject(){
                name = name
            };
            // Passing false keeps the local values, so the localPosition set next is relative to
            // the parent. The size argument is applied as localScale, not as a pixel size.
            gameObject.transform.SetParent(parent,false);
            gameObject.transform.localPosition = localPositon;
            gameObject.AddComponent<UnityEngine.UI.Image>();
            SDK.RSpriteLoader.SetSprite(gameObject.GetComponent<UnityEngine.UI.Image>(),path);
            gameObject.transform.localScale = size;
            return gameObject;
        }

        public static GameObject CopyPrefab(GameObject gameObject,Vector3 pos)
        {
            // The clone is placed at the world position with no rotation and no parent.
            return UnityEngine.Object.Instantiate(gameObject, pos, UnityEngine.Quaternion.identity);
        }

        public static T GetConfig<T>(int index) where T:TableTemplateBase
        {
            // An unknown id logs an error and falls back to the row with id 1. The result can
            // still be null if that row is missing too.
            T config = ManagerMediator.DataManager.GetTableData<T>(index);
            if(config == null)
            {
                LogManager.LogError("未找到配置",typeof(T),"，Id:",index);
                config = ManagerMediator.DataManager.GetTableData<T>(1);
            }
            return config;
        }
        public static void InsertToDic<T1,T2>(Dictionary<T1,T2> dic,T1 key,T2 value)
        {
            // Adds the key, or overwrites the value when the key is already present.
            if(dic.ContainsKey(key))
            {
                dic[key] = value;
            }
            else
            {
                dic.Add(key,value);
            }
        }

        public static void BubbleSort(int[] list)
        {
            // For each slot i, every later element that is larger is swapped into i, so the array
            // ends up sorted in descending order in place. For example, [2,5,3] becomes [5,2,3]
            // and then [5,3,2].
            for(int i = 0;i < list.Length;i++)
            {
                for(int j = i;j < list.Length;j++)
                {
                    if(list[i] < list[j])
                    {
                        var temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }
            }
        }

        public static int GetMaxIndex(int[] list)
        {
            // The first index of each distinct value is recorded before sorting. After the
            // descending sort, list[0] is the maximum, and its recorded index is returned. For
            // example, [3,7,7,1] returns 1. The caller's array is left sorted, and an empty array
            // throws at list[0].
            Dictionary<int,int> dic = new Dictionary<int, int>();
            for(int i = 0;i < list.Length;i++)
            {
                if(!dic.ContainsKey(list[i])){
                    dic.Add(list[i],i);
                }
            }
            for(int i = 0;i < list.Length;i++)
            {
                for(int j = i;j < list.Length;j++)
                {
                    if(list[i] < list[j])
                    {
                        var temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }
            }
            return dic[list[0]];
        }

        public static void GetParticleSystemChildren(Transform transform,List<ParticleSystem> particleSystems)
        {
            // The recursion goes only below children that have a ParticleSystem. Subtrees under a
            // child without one are not searched.
            foreach(Transform trans in transform){
                ParticleSystem particleSystem = trans.gameObject.GetComponent<ParticleSystem>();
                if(particleSystem != null)
                {
                    particleSystems.Add(particleSystem);
                    GetParticleSystemChildren(trans,particleSystems);
                }
            }
        }

        public static void DeleteChildren(Transform transform)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObjectHelper.Destroy(transform.GetChild(i).gameObject);
            }
        }

        public static void DestroyParticleSystemChildren(Transform transform)
        {
            List<ParticleSystem> particleSystems = new List<ParticleSystem>();
            GetParticleSystemChildren(transform,particleSystems);
            // Destroys the ParticleSystem components found, not their GameObjects.
            foreach(var particleSystem in particleSystems){
                GameObjectHelper.Destroy(particleSystem);
            }
        }

        public static void GetRandomList<T>(List<T> arr)
        {
            var len = arr.Count;
            // Performs Count swaps between random positions. Range(int, int) excludes its upper
            // bound, so both indices are valid, and they may be the same. An empty list does
            // nothing.
            for(int i =0;i < len;i++)
            {
                var a = UnityEngine.Random.Range(0,len);
                var b = UnityEngine.Random.Range(0,len);
                var temp = arr[a];
                arr[a] = arr[b];
                arr[b] = temp;
            }
        }

        public static void GetRandomArray<T>(T[] arr)
        {
            var len = arr.Length;
            for(int i =0;i < len;i++)
            {
                var a = UnityEngine.Random.Range(0,len);
                var b = UnityEngine.Random.Range(0,len);
                var temp = arr[a];
                arr[a] = arr[b];
                arr[b] = temp;
            }
        }

        public static void SetBlockList<T>(List<T> arr,T blockType,int count)
        {
            // Appends blockType count times; zero or a negative count adds nothing.
            if(count > 0)
            {
                for(int i = 0;i < count;i++)
                {
                    arr.Add(blockType);
                }
            }
        }

        public static Color GetColor(int level)
        {
            // Channels are divided by 255 to fit Color's 0 to 1 range. Level 1 and any unlisted
            // level give opaque white, level 2 lowers green, and level 3 lowers red.
            var color = new Color();
            switch (level)
            {
                case 1:
                    color = new Color(255f / 255f,255f / 255f,255f / 255f,255f / 255f);
                    break;
                case 2:
                    color = new Color(255f / 255f,155f / 255f,255f / 255f,255f / 255f);
                    break;
                case 3:
                    color = new Color(155f / 255f,255f / 255f,255f / 255f,255f / 255f);
                    break;
                default:
                    color = new Color(255f / 255f,255f / 255f,255f / 255f,255f / 255f);
                    break;
            }
            return color;
        }

        public static Color GetColorByLv(int level)
        {
            // Levels 1 to 6 each have their own color, and any other level gets the same color as
            // level 6.
            var color = new Color();
            switch (level)
            {
                case 1:
                    color = new Color(254f / 255f,221f / 255f,144f / 255f,255f / 255f);
                    break;
                case 2:
                    color = new Color(254f / 255f,180f / 255f,157f / 255f,255f / 255f);
                    break;
                case 3:
                    color = new Color(162f / 255f,254f / 255f,157f / 255f,255f / 255f);
                    break;
                case 4:
                    color = new Color(133f / 255f,247f / 255f,255f / 255f,255f / 255f);
                    break;
                case 5:
                    color = new Color(160f / 255f,134f / 255f,255f / 255f,255f / 255f);
                    break;
                case 6:
                    color = new Color(253f / 255f,152f / 255f,254f / 255f,255f / 255f);
                    break;
                default:
                    color = new Color(253f / 255f,152f / 255f,254f / 255f,255f / 255f);
                    break;
            }
            return color;
        }

        public static bool CheckSameSign(float param1,float param2)
        {
            // Zero counts as having no sign, so any pair that includes 0 returns false.
            if((param1 > 0 && param2 > 0) || (param1 < 0 && param2 < 0))
            {
                return true;
            }
            return false;
        }

        public static long GetTimeStamp()
        {
            // Counts the seconds from 1970-01-01 00:00:00 to the local current time.
            // Convert.ToInt64 rounds the fractional seconds to the nearest whole number.
            return Convert.ToInt64((System.DateTime.Now   -   new   System.DateTime(1970,   1,   1,   0,   0,   0,   0)).TotalSeconds);
        }
    }
}
