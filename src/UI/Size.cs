using System;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{

    // The width and height.

    public struct Size
    {
        // The width.

        private float _width;

        // The height.

        private float _height;

        public Size(Size source)
        {
            _width = source._width;
            _height = source._height;
        }

        // Create a new Size.

        public Size(float width, float height)
        {
            _width = width;
            _height = height;
        }

        public Size(Vector2 size)
        {
            _width = size.x;
            _height = size.y;
        }

        // The height of the rectangle measured from the Bottom Edge to the Top Edge.

        public float height
        {
            get
            {
                return _height;
            }

            set
            {
                _height = value;
            }
        }

        // The width of the rectangle measured from the Left Edge to the Right Edge.

        public float width
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
            }
        }

        // Check if the size is the same.

        public override bool Equals(object other)
        {
            if (!(other is Size))
            {
                return false;
            }

            Size size = (Size)other;
            return this.width.Equals(size.width) && this.height.Equals(size.height);
        }

        public void Set(float left, float top, float width, float height)
        {
            _width = width;
            _height = height;
        }

        // Hash table.

        public override int GetHashCode()
        {
            // << binds tighter than ^, so this is width hash ^ (height hash << 2). The shift makes
            // (1,2) and (2,1) hash differently.
            return this.width.GetHashCode() ^ this.height.GetHashCode() << 2;
        }

        public string ToString(string format)
        {
            return String.Format(" width:{0}, height:{1})", this.width.ToString(format), this.height.ToString(format));
        }

        public override string ToString()
        {
            return String.Format("(width:{0:F2}, height:{1:F2})", new object[]
                {
                    this.width, this.height
                }
            );
        }

        // Check if the sizes are the same.

        public static bool operator==(Size lhs, Size rhs)
        {
            return lhs.width == rhs.width && lhs.height == rhs.height;
        }

        // Check if the sizes are different.

        public static bool operator!=(Size lhs, Size rhs)
        {
            // Defined as the exact negation of ==, field by field.
            return lhs.width != rhs.width || lhs.height != rhs.height;
        }

        // Check if the sizes are the same.

        public static bool operator==(Size lhs, Vector2 rhs)
        {
            return lhs.width == rhs.x && lhs.height == rhs.y;
        }

        // Check if the sizes are different.

        public static bool operator!=(Size lhs, Vector2 rhs)
        {
            return lhs.width != rhs.x || lhs.height != rhs.y;
        }

        // Check if the sizes are the same.

        public static bool operator==(Vector2 lhs, Size rhs)
        {
            return lhs.x == rhs.width && lhs.y == rhs.height;
        }

        // Check if the sizes are different.

        public static bool operator!=(Vector2 lhs, Size rhs)
        {
            return lhs.x != rhs.width || lhs.y != rhs.height;
        }
    }
}
