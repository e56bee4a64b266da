/*
 * Scrolls its object right at 820 units per second and wraps it from x 1400 back to -1400, so one
 * 2800-unit loop takes about 3.4 s.
 */
using UnityEngine;

public class BloodLoop : MonoBehaviour
{

    private float delta, x, y, z;
    private float speed = 820f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        delta = Time.deltaTime;

        x = speed * delta;

        transform.localPosition = new Vector3(transform.localPosition.x + x, transform.localPosition.y, transform.localPosition.z);

        if (transform.localPosition.x >= 1400f)
        {
            transform.localPosition = new Vector3(-1400, transform.localPosition.y, transform.localPosition.z);
        }
    }

}
