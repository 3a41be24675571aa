/*
 * Turns one tyre transform around its own z axis so that it rolls without slipping for a given
 * linear speed. The radius is taken once, from the renderer's world bounds, when the tyre is
 * created.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownVehicleTyre
    {
        Transform myTransform;

        // radius
        float radius = 0;

        float angularVelocity = 0;

        public TownVehicleTyre(Renderer render)
        {
            myTransform = render.transform;
            SetRadius(render);
        }

        public void Roll(float linearVelocity)
        {
            // Degrees per second equal speed divided by circumference, times 360. Example: a
            // radius of 0.5 gives a circumference of π, so a speed of π gives 360 degrees per
            // second. The negative z rotation turns the tyre clockwise for positive speed.
            angularVelocity = linearVelocity / (2f * Mathf.PI * radius) * 360f;
            myTransform.Rotate(0, 0, -angularVelocity * Time.deltaTime, Space.Self);
        }

        #region calculate
        void SetRadius(Renderer tyreRender)
        {
            if (tyreRender != null)
            {
                // currently the car is in a zero rotation mechanism
                radius = tyreRender.bounds.extents.x;
            }
            else
            {
                radius = 0;
                Debug.LogWarning("TownVehicleTyre: no tyre render found under " + myTransform.gameObject.name + " !");
            }
        }
        #endregion
    }
} // namespace DRATEREX.Town.Core
