/*
 * Static helpers shared across the game: hex colour parsing, recolouring sprites and particle
 * systems down a hierarchy, tag-based child lookups, screen-to-world sizing, null-tolerant UI
 * toggles, random shuffles and subsets, and debug logging. Most helpers return quietly on a null
 * argument, but findChildByTag, getBounds, printChildSize and LogArray use their argument without
 * a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace Archery
{
    public class Utils
    {
        /**
   * 将 HEX 颜色字符串转换为 Color 对象
   * @param hex HEX 颜色字符串，可以为带透明度的 8 位字符串
   *            和不带透明度的 6 位字符串
   */
        public static Color HexToColor(string hex)
        {
            byte br, bg, bb, ba;
            // An 8-character string is read as alpha first, then red, green and blue; any other
            // length is read as red, green and blue with full opacity. For example, "80FF0000"
            // gives red at about half opacity. A string shorter than six characters makes
            // Substring throw, and a non-hex digit makes byte.Parse throw.
            if (hex.Length == 8)
            {
                ba = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
                br = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
                bg = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
                bb = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            }
            else
            {
                br = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
                bg = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
                bb = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
                ba = 255;
            }
            return new Color32(br, bg, bb, ba);
        }


        public static bool isSameColor(GameObject obj1,GameObject obj2)
        {
            if(obj1==null || obj2 == null)
            {
                return false;
            }
            Color color1 = obj1.GetComponent<SpriteRenderer>().color;
            Color color2 = obj2.GetComponent<SpriteRenderer>().color;

            // Uses Unity's Color equality, and both objects need a SpriteRenderer.
            return color1 == color2;
        }

        public static void changeSelfColor(GameObject gameObject,Color color)
        {
            if (gameObject == null)
            {
                return;
            }
            SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = color;
            }
        }

        /// <summary>
        /// Recurses depth-first through every descendant before recolouring the object itself; an
        /// object without a SpriteRenderer is skipped, but its children are still visited.
        /// </summary>
        public static void changeAllColor(GameObject gameObject, Color color)
        {
            if (gameObject == null)
            {
                return;
            }
            int childCount = gameObject.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform child = gameObject.transform.GetChild(i);
                changeAllColor(child.gameObject, color);

            }
            changeSelfColor(gameObject, color);

        }

        /// <summary>
        /// Checks only direct children, unlike findChildrenByTag, which searches the whole subtree.
        /// </summary>
        public static void changeChildrenColorWithTag(GameObject gameObject, string tag, Color color)
        {
            if (gameObject == null || tag==null)
            {
                return;
            }
            int childCount = gameObject.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                if (child.CompareTag(tag))
                {
                    changeSelfColor(child, color);
                }
               
            }


        }

        public static ArrowGenerator findArrowGenerator()
        {

            GameObject genartor = GameObject.FindGameObjectWithTag(Global.TAG_ArrowGenerator);

            if (genartor == null)
            {
                return null;
            }


            return genartor.GetComponent<ArrowGenerator>();
        }

        /// <summary>
        /// Returns the first direct child with the tag, in sibling order, or null; deeper
        /// descendants are not searched.
        /// </summary>
        public static GameObject findChildByTag(GameObject obj,string tag)
        {
            Transform transform = obj.transform;
            int childCount = transform.childCount;
           
            for (int i = 0; i < childCount; i++)
            {
                GameObject child= transform.GetChild(i).gameObject;
                if (child.CompareTag(tag))
                {
                    return child;
                }

            }

            return null;
        }

        /// <summary>
        /// Each child is tested, then its own matching descendants are added after it, so the list
        /// comes out in depth-first order and never includes obj itself.
        /// </summary>
        public static List<GameObject> findChildrenByTag(GameObject obj, string tag)
        {
            if (obj == null)
            {
                return new List<GameObject>();
            }

            Transform transform = obj.transform;
            int childCount = transform.childCount;

            List<GameObject> children = new List<GameObject>();

            for (int i = 0; i < childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.CompareTag(tag))
                {
                    children.Add(child);
                }

                children.AddRange(findChildrenByTag(child,tag));
            }

            return children;
        }

        public static void printScreenSize()
        {
            Debug.Log("width:" + Screen.width);
            Debug.Log("Height:" + Screen.height);

        }

        public static void printSize(GameObject gameObject)
        {
            if (gameObject == null)
            {
                Debug.Log("This object is null");
                return;
            }

            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null)
            {
                Debug.Log("size of "+gameObject.name+" is:" + renderer.bounds.size);
                Debug.Log("center of " + gameObject.name + " is:" + renderer.bounds.center);
            }
            else
            {
                Debug.Log("This object has no Renderer");
            }
        }

        public static void printChildSize(GameObject gameObject)
        {
            Transform transform = gameObject.transform;
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                printSize(transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Converts by angdeg / 180 * pi, so 90 gives about 1.5708, returned as a double.
        /// </summary>
        public static double toRadians(float angdeg) {

            return angdeg / 180f * Math.PI;
        }

        public static double toDegrees(float angrad) {
            return angrad * 180f / Math.PI;
        }

        public  static Bounds getBounds(GameObject obj) {

            return obj.GetComponent<Renderer>().bounds;
        }

        /// <summary>
        /// Projects the screen's top-right pixel through the main camera, giving the world position
        /// of that corner; the movement scripts use its x or y as a limit mirrored around zero.
        /// This needs a camera tagged MainCamera.
        /// </summary>
        public static Vector3 ScreenToWorldSize()
        {
            Vector3 screenSize = new Vector3(Screen.width, Screen.height, 0);
            return Camera.main.ScreenToWorldPoint(screenSize);
        }

        public static void printWorldSize()
        {
            Debug.Log("worldSize:"+ScreenToWorldSize());
        }

        public static void setButtonText(Button button, string str)
        {
            if (button == null) 
            {
                return;
            }

            // GetComponentInChildren checks the button itself first, then its children, and takes
            // the first Text it finds.
            Text text = button.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = str;
            }
        }

        public  static void rotateZ(GameObject obj,float degree)
        {
            if(obj != null)
            {
                // Transform.Rotate defaults to local space and adds to the current rotation rather
                // than setting it.
                obj.transform.Rotate(new Vector3(0, 0, degree));
            }
           
        }

        public static bool isStringEmpty(string str)
        {
            return str == null || str.Length == 0;
        }

        public static void RandomList(List<GameObject> list)
        {
            if (list == null)
            {
                return;
            }

            // Shuffles the list in place (Fisher-Yates). Random.Range with int bounds excludes the
            // upper bound, so each position i swaps with a random index from i to the end,
            // possibly itself.
            for (int i = 0; i < list.Count; i++)
            {
                GameObject temp = list[i];
                int randomIndex = UnityEngine.Random.Range(i, list.Count);
                list[i] = list[randomIndex];
                list[randomIndex] = temp;
            }
        }

        public static void LogArray(Array array)
        {
            string log = "[";
            // Every element is followed by a comma, so an array holding 1 and 2 logs as "[1,2,]";
            // a null element would throw on ToString.
            for (int i = 0; i < array.Length; i++)
            {
                log += array.GetValue(i).ToString();
                log += ",";
            }
            log += "]";
            Debug.Log("array:" + log);
        }



        /// <summary>
        /// The overloads for Text, Button and Image forward to this one with their game object, so
        /// each of them tolerates null.
        /// </summary>
        public static void SetActive(GameObject obj, bool isActive)
        {
            if (obj != null)
            {
                obj.SetActive(isActive);
            }
        }

        public static void SetActive(Text text, bool isActive)
        {
            if (text != null)
            {
                SetActive(text.gameObject, isActive);
            }
        }

        public static void SetActive(Button button, bool isActive)
        {
            if (button != null)
            {
                SetActive(button.gameObject, isActive);
            }
        }

        public static void SetActive(Image image, bool isActive)
        {
            if (image != null)
            {
                SetActive(image.gameObject,isActive);
            }
        }


        /// <summary>
        /// Sets the start colour on this system and recurses into each direct child that has its
        /// own ParticleSystem; grandchildren are reached only through a child that has one.
        /// </summary>
        public static void ChangeParticleColor(ParticleSystem particle,Color color)
        {
            if (particle != null)
            {
                // main is a module accessor, and setting startColor through this local copy still
                // updates the particle system.
                var main= particle.main;
                main.startColor = color;
                int count = particle.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    GameObject child = particle.transform.GetChild(i).gameObject;
                    ParticleSystem childParticle = child.GetComponent<ParticleSystem>();

                    if (childParticle != null)
                    {
                        ChangeParticleColor(childParticle, color);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles only the Animator component and leaves the object itself active.
        /// </summary>
        public static void SetAnimatorActive(GameObject obj, bool isActive)
        {
            if(obj != null)
            {
                Animator anim = obj.GetComponent<Animator>();
                if(anim != null)
                {
                    anim.enabled = isActive;
                }
            }
        }

        public static void ChangeButtonImage(Button btn, Sprite sprite)
        {
            if(btn != null && sprite != null)
            {
                Image img = btn.GetComponent<Image>();
                if(img != null)
                {
                    img.sprite = sprite;
                }
            }
        }
        /// <summary>
        /// Draws distinct random integers in [0, length) until count of them are collected,
        /// retrying any repeat. count must not exceed length or the loop can never finish, and
        /// retries grow as count nears length.
        /// </summary>
        public static HashSet<int> RandomSubSet(int length , int count)
        {
            HashSet<int> set = new HashSet<int>();
            while (set.Count<count)
            {
                int value;
                do
                {
                    value = UnityEngine.Random.Range(0, length);
                } while (set.Contains(value));
                set.Add(value);
            }
            return set;
        }

    }
}
