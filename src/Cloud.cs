/*
 * A drifting cloud that set places and aims. Each frame it moves along dir, fading in until it
 * passes maxPos, then fading out, and it destroys itself when its alpha reaches zero.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public GameObject origin;
    public float alphaSpeed = 1f;

    Vector2 maxPos;
    Vector2 dir;
    float speed;

    public void set(Vector2 pos, Vector2 maxPos, Vector2 dir, float speed)
    {
        // Subtracting the origin child's local offset puts that child at pos instead of the pivot,
        // when the cloud is unscaled.
        transform.position = (Vector3)pos - origin.transform.localPosition;
        this.maxPos = maxPos;
        this.dir = dir.normalized;
        this.speed = speed;

        SpriteRenderer r = GetComponentInChildren<SpriteRenderer>();
        Color c = r.color;
        c.a = 0f;
        // The cloud starts fully transparent and fades in during Update.
        r.color = c;
    }

    // Update is called once per frame
    void Update()
    {
        SpriteRenderer r = GetComponentInChildren<SpriteRenderer>();
        // Lower clouds get higher sorting orders and draw in front. For example, y = -3 gives
        // order 6.
        r.sortingOrder =  (int)(-transform.position.y/0.5f);

        transform.position += (Vector3)dir*speed*Time.deltaTime;

        // A positive dot product means the cloud has moved beyond maxPos along its travel
        // direction.
        if (Vector2.Dot((Vector2)transform.position - maxPos, dir) > 0f)
        {
            Color c = r.color;
            c.a -= alphaSpeed*Time.deltaTime;
            r.color = c;

            if (c.a <= 0f)
            {
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            Color c = r.color;
            c.a = Mathf.Min(1f, c.a+alphaSpeed*Time.deltaTime);
            r.color = c;
        }

    }
}
