/*
 * Shakes the object between random points around the position it had at Start. When the current
 * interval ends, it picks a target offset within each axis's Min and Max range and a new interval
 * between RandomIntervalMin and RandomIntervalMax. It then moves in a straight line from where it
 * is to that target over the new interval.
 */
using UnityEngine;

public class Effect_ShakeRandom : MonoBehaviour
{
    public float    MinX                = -1f;
    public float    MaxX                = 1f;
    public float    MinY                = -1f;
    public float    MaxY                = 1f;
    public float    MinZ                = -1f;
    public float    MaxZ                = 1f;

    public float    RandomIntervalMax   = 1f;
    private float   _RandomInterval;

    public float    RandomIntervalMin   = 0f;
    public float    Speed               = 10f;

    private float   _fLastTimeRandomMake;

    private Vector3 _v3Org;
    private Vector3 _v3Start;
    private Vector3 _v3Target;

    void Start()
    {
        _v3Org = transform.position;
    }

    void Update()
    {
        // On the first Update both the timestamp and the interval are zero, so a target is picked
        // at once.
        if (Time.time >=_fLastTimeRandomMake+_RandomInterval)
        {
            _v3Start = transform.position;
            _v3Target = new Vector3(Random.Range(MinX,MaxX)+_v3Org.x, Random.Range(MinY,MaxY)+_v3Org.y, Random.Range(MinZ,MaxZ)+_v3Org.z);
            
            _fLastTimeRandomMake = Time.time;

            _RandomInterval = Random.Range(RandomIntervalMin,RandomIntervalMax);
        }

        // Lerp clamps its factor to 0..1, so once the interval has passed the object rests on the
        // target until the next pick.
        transform.position = Vector3.Lerp(_v3Start,_v3Target, (Time.time-_fLastTimeRandomMake)/(_RandomInterval));
    }
}
