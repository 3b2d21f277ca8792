using UnityEngine;

namespace InputForward
{
    /// <summary>
    /// Component with no behaviour. Every Unity callback here is empty.
    /// </summary>
    public class InputForward : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnEnable()
        {

        }

        void OnDisable()
        {

        }
    }

}
