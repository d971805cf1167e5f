using UnityEngine;

namespace Archery
{
    /// <summary>
    /// An empty behaviour with no logic of its own.
    /// </summary>
    public class WoodController : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {


        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
