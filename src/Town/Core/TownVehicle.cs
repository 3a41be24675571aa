/*
 * Spins a vehicle's tyre renderers to match how fast the vehicle moves across the screen. Each
 * frame while driving, the change in position is turned into a signed speed, smoothed through a
 * DataStatistics buffer, and passed to every tyre. Initialize builds the tyres and buffer once,
 * and only in play mode. It must run before driving is switched on, either through autoStart in
 * Start or by calling it and then ToggleDrive(true).
 */
using UnityEngine;
using System.Collections.Generic;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class TownVehicle : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        bool autoStart = false;

        [SerializeField]
        Renderer[] tyres;

        bool initialized = false;
        bool driving = false;
        List<TownVehicleTyre> tyreList;

        DataStatistics speedData;

        Transform vehicleTransform;
        Vector3 previousPosition;
        Vector3 deltaPosition;

        void Start()
        {
            if (autoStart)
            {
                Initialize();
                driving = true;
            }
        }

        public void Initialize()
        {
            if (Application.isPlaying && !initialized)
            {
                tyreList = new List<TownVehicleTyre>();

                for (int i = 0; i < tyres.Length; ++i)
                {
                    tyreList.Add(new TownVehicleTyre(tyres[i]));
                }

                speedData = new DataStatistics(3); // size can be customized
                // Records the starting position, so the first speed sample measures real movement
                // and not the distance from the origin.
                SetVehicleTransform(this.transform);

                initialized = true;
            }
        }

        /// <summary>
        /// Can point measurement at another transform, such as a parent that actually moves.
        /// Resetting previousPosition avoids a false jump in the next sample.
        /// </summary>
        public void SetVehicleTransform(Transform vehicle)
        {
            vehicleTransform = vehicle;
            previousPosition = vehicleTransform.position;
        }

        #region Public Interface
        public void ToggleDrive(bool on)
        {
            driving = on;
        }
        #endregion

        void Update()
        {
            if (driving)
            {
                CheckSpeed();
            }
        }

        void CheckSpeed()
        {
            deltaPosition = vehicleTransform.position - previousPosition;
            // The sign of the x change sets the direction. Example: moving 0.3 left and 0.4 up
            // gives magnitude 0.5 and a sample of -0.5.
            speedData.Append(Mathf.Sign(deltaPosition.x) * deltaPosition.magnitude);

            // A zero deltaTime, for example while time is paused, would divide by zero. In that
            // case the tyres are not updated that frame.
            if (Time.deltaTime > 0f)
            {
                // The averaged per-frame displacement divided by this frame's duration gives units
                // per second. Example: an average of 0.1 with a 0.02 s frame gives a speed of 5.
                ApplySpeedForTyres(this.speedData.Average() / Time.deltaTime);
            }

            previousPosition = vehicleTransform.position;
        }

        void ApplySpeedForTyres(float speed)
        {
            for (int i = 0; i < tyreList.Count; ++i)
            {
                tyreList[i].Roll(speed);
            }
        }
    }
} // namespace DRATEREX.Town.Core
