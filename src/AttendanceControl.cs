using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;

public class AttendanceControl : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void Close()
    {
        // Destroys the whole GameObject, not just this component.
        Destroy(gameObject);
    }
}
