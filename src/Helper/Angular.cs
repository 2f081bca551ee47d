using UnityEngine;

namespace Helper
{
    /// <summary>
    /// Angle helpers; AngleDirection treats 0 degrees as +y and rotates clockwise.
    /// </summary>
    public static class Angular
    {
        
        //finds the angle relative to ORIGIN
        public static Vector3 AngleDirection(Transform origin, float angle, bool globalAngle)
        {
            if (!globalAngle)
            {
                // Local angles are made relative to the origin's z rotation.
                angle -= origin.eulerAngles.z;
            }

            // Sin for x and cos for y, so 90 degrees gives (1, 0, 0).
            return new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0);
        }

        //finds the vector in the angle specified relative to the ORIGIN
        public static Vector3 VectorFromAngle(Transform origin, float angle, bool globalAngle, float distance)
        {
            Vector3 direction = AngleDirection(origin, angle, globalAngle);
            direction *= distance;

            Vector3 newPos = origin.position + direction; //Create a new variable to prevent inversing every frame

            return newPos; 
        }

        //finds the angle that another object lies relative to ORIGIN
        public static float PositionToAngle(Vector3 origin, Vector3 target)
        {
            Vector3 dirTarget = target - origin;
            // Atan2 measures from +x counter-clockwise, unlike AngleDirection, and returns
            // -180..180 degrees.
            float rad = Mathf.Atan2(dirTarget.y, dirTarget.x);
            float angle = rad * Mathf.Rad2Deg;

            return angle;
        }
    }
}
