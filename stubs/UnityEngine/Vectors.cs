// Stand-in for UnityEngine's vector, quaternion, colour and rectangle value types.
namespace UnityEngine
{
    /// <summary>
    /// A 2D point or direction (UI anchored positions, sizes, pivots).
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        /// <summary>
        /// Linear interpolation; t is clamped to 0..1, so an overshoot lands on b.
        /// </summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    /// <summary>
    /// A 3D point, direction or scale.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            this.z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        /// <summary>
        /// This vector with a length of 1, or zero when it is too short to have a direction.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float length = Mathf.Sqrt(x * x + y * y + z * z);
                return length > 1E-05f ? new Vector3(x / length, y / length, z / length) : zero;
            }
        }

        /// <summary>
        /// Multiplies every component of this vector by the same component of scale.
        /// </summary>
        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// A rotation.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// No rotation.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
    }

    /// <summary>
    /// An RGBA colour, each channel 0..1.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// An opaque colour.
        /// </summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1f;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    /// <summary>
    /// A rectangle by its corner and size.
    /// </summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }

        public float y { get; set; }

        public float width { get; set; }

        public float height { get; set; }
    }

    /// <summary>
    /// Padding of a layout group; a class, so a layout's padding is changed in place.
    /// </summary>
    public class RectOffset
    {
        public int left { get; set; }

        public int top { get; set; }
    }
}
