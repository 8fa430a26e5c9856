/*
 * Spins its GameObject clockwise about the Z axis at 300 degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class RotateLoop : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Rotate(new Vector3(0, 0, -300) * Time.deltaTime);

    }
}
