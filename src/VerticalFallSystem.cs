/*
 * Spots the ball turning from rising to falling with no sideways motion. It then holds the ball
 * still for a configured wait and afterwards restores its last nonzero velocity.
 */
using UnityEngine;

public static class VerticalFallSystem
{
    static Vector3 previousVelocity = Vector3.zero;
    public static float count = 0f;

    public static bool CanApply(Rigidbody rb)
    {
        bool movingUpward = rb.velocity.y < 0 && rb.velocity.x == 0 && previousVelocity.y > 0;
        if (movingUpward) { count = SingletonScriptableObject<Config>.Instance.verticalFallWaitTime; }
        // Zero velocity is not stored, so the hold in Apply does not overwrite the velocity to
        // restore.
        if (rb.velocity != Vector3.zero) { previousVelocity = rb.velocity; }

        return movingUpward || count > 0;
    }

    public static void Apply(Rigidbody rb)
    {
        count -= Time.deltaTime;
        rb.velocity = Vector3.zero;
        if (count <= 0) { rb.velocity = previousVelocity; }        
    }

    public static void Reset() { count = 0f; }
}
