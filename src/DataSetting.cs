/*
 * Extension methods that change one component of a Transform, Rigidbody or Material property while
 * keeping the others. Each reads the current vector or color, builds a new one with a single
 * component replaced or offset, and writes it back whole. This is needed because these properties
 * return struct copies whose components cannot be assigned directly.
 */
using UnityEngine;

/// <summary>
/// 用于extension方法设置属性
/// </summary>
public static class DataSetting
{
    /// <summary>
    /// Adds to the current local y instead of replacing it; passing 0 leaves the position
    /// unchanged.
    /// </summary>
    public static void AddLocalPositionY(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
    }

    public static void SetLocalPositionX(this Transform transform,float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y, z);
    }



    /// <summary>
    /// World-space counterparts: the other two axes keep their current world values, so a parented
    /// object's local position is recomputed.
    /// </summary>
    public static void SetPositionX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void SetPositionZ(this Transform transform, float z)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }


    /// <summary>
    /// The untouched axes are read back from the rotation, which Unity reports in the 0 to 360
    /// range. They may therefore differ numerically from values set earlier even though the
    /// rotation is the same.
    /// </summary>
    public static void SetLocalEulerAnglesX(this Transform transform, float x)
    {
        transform.localEulerAngles = new Vector3(x, transform.localEulerAngles.y,transform.localEulerAngles.z);
    }

    public static void SetLocalEulerAnglesY(this Transform transform, float y)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,y, transform.localEulerAngles.z);
    }

    public static void SetLocalEulerAnglesZ(this Transform transform, float z)
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
    }


    /// <summary>
    /// Same as the local versions but in world space, ignoring the parent's rotation.
    /// </summary>
    public static void SetEulerAnglesX(this Transform transform, float x)
    {
        transform.eulerAngles = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    public static void SetEulerAnglesY(this Transform transform, float y)
    {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
    }

    public static void SetEulerAnglesZ(this Transform transform, float z)
    {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
    }


    /// <summary>
    /// Local scale only; Unity exposes world scale as the read-only lossyScale, so there is no
    /// world variant.
    /// </summary>
    public static void SetLocalScaleX(this Transform transform, float x)
    {
        transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
    }

    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
    }

    /// <summary>
    /// Replaces one velocity component; the other two keep the body's current motion.
    /// </summary>
    public static void SetVelocityX(this Rigidbody rigidbody,float x)
    {
        rigidbody.velocity = new Vector3(x, rigidbody.velocity.y, rigidbody.velocity.z);
    }

    public static void SetVelocityY(this Rigidbody rigidbody, float y)
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, y, rigidbody.velocity.z);
    }

    public static void SetVelocityZ(this Rigidbody rigidbody, float z)
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, z);
    }

    /// <summary>
    /// Adds to a component: for example, AddVelocityY(2) on a velocity of (1, -3, 0) gives (1, -1,
    /// 0).
    /// </summary>
    public static void AddVelocityX(this Rigidbody rigidbody, float x)
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x + x, rigidbody.velocity.y, rigidbody.velocity.z);
    }

    public static void AddVelocityY(this Rigidbody rigidbody, float y)
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + y, rigidbody.velocity.z);
    }

    public static void AddVelocityZ(this Rigidbody rigidbody, float z)
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z + z);
    }


    /// <summary>
    /// Only alpha changes; the material's r, g and b stay as they are.
    /// </summary>
    public static void SetColorA (this Material matrial,float a)
    {
        matrial.color = new Color(matrial.color.r, matrial.color.g, matrial.color.b, a);
    }
    
}
