/*
 * Aims a bullet at where a moving target will be. On its second frame it predicts an XZ-plane
 * intercept from the target's agent velocity. It then drives its Rigidbody along that fixed
 * velocity until it touches a Player-tagged collider or outlives the predicted flight by one
 * second.
 */
using UnityEngine;

public class BulletMovementScript : MonoBehaviour
{

    public float speed;
    public GameObject target;
    public Vector3 pos;
    int frame = 0;

    public float damage;
    float rotation;
    Rigidbody rb;
    int life;
    Vector3 direction;
    float timeToCollision;
    float time;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        life += 1;
        frame++;
        // Waiting until the second frame lets the spawner assign target and speed after
        // instantiating.
        if (frame == 2)
        {
            pos = target.transform.GetChild(0).position;

            float xpa = target.transform.position.x;
            float xpb = transform.position.x;
            float xspd = target.GetComponent<Movement>().agent.velocity.x;
            float ypa = target.transform.position.z;
            float ypb = transform.position.z;
            float yspd = target.GetComponent<Movement>().agent.velocity.z;

            float xp = xpa - xpb;
            float yp = ypa - ypb;

            // Takes the smaller root of (v·v − s²)t² + 2(p·v)t + p·p = 0. Example: a still target
            // 10 units away with speed 5 gives 0 − √2500/−25 = 2 seconds.
            timeToCollision = (-((xp * xspd) + (yp * yspd)) / ((xspd * xspd) + (yspd * yspd) - speed * speed)) - (Mathf.Sqrt(((xp * xspd) + (yp * yspd)) * ((xp * xspd) + (yp * yspd)) - (((xp * xp) + (yp * yp)) * ((xspd * xspd) + (yspd * yspd) - speed * speed))) / ((xspd * xspd) + (yspd * yspd) - speed * speed));
            // A target as fast as the bullet or faster may give no positive time; the bullet then aims
            // at where the target stands now.
            if (!(timeToCollision > 0))
            {
                xspd = 0;
                yspd = 0;
                timeToCollision = Mathf.Sqrt((xp * xp) + (yp * yp)) / speed;
            }
            // The offset to the intercept point is divided by the flight time. In the example,
            // 10/2 gives 5 on x, and y stays 0.
            direction.x = (xp + (timeToCollision * xspd)) / timeToCollision;
            direction.z = (yp + (timeToCollision * yspd)) / timeToCollision;
        }

        time += Time.deltaTime;

        if (frame > 2) 
        {
            rb.velocity = direction;
            transform.rotation = Quaternion.LookRotation(direction);
            // Adds a 90° yaw on top of facing along the flight direction.
            transform.Rotate(0, 90, 0);
        }

        // The bullet lives one second past the predicted impact.
        if (time >= (timeToCollision + 1))
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("player Hit");
            BulletDeath(other.gameObject);
        }
    }

    void BulletDeath(GameObject player = null)
    {
        if (player != null)
        {
            player.GetComponent<PlayerUnitControl>().health -= damage;
        }

        Debug.Log("bullet collided");
        Destroy(gameObject);
    }
}
