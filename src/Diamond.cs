using UnityEngine;

public class Diamond : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        gameObject.name = "Diamond";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
