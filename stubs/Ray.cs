// Stand-in for UnityEngine.Ray: an origin and a unit direction.
using System.Globalization;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 aOrigin, Vector3 aDirection)
        {
            _origin = aOrigin;
            _direction = aDirection.normalized;
        }

        /// <summary>
        /// Read-only here, while Unity's Ray lets origin and direction be set.
        /// </summary>
        public Vector3 origin
        {
            get { return _origin; }
        }

        public Vector3 direction
        {
            get { return _direction; }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", _origin, _direction);
        }
    }
}
