/*
 * Shows an integer on two digit renderers by choosing a digit image for each, starting from
 * defaultNumber in Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using ZenvoRix;
using DG.Tweening;
using SVGImporter;
using UnityEngine.SceneManagement;
using Random=UnityEngine.Random;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall{
    public class MallArcadeNumberController : MonoBehaviour, IInitializeable{
        [SerializeField] List<SVGAsset> numbers = null;
        [SerializeField] SVGRenderer leftNumber = null;
        [SerializeField] SVGRenderer rightNumber = null;
        [SerializeField] int defaultNumber = 0;

        #region IInitializeable
        public void Initialize(){
            SetNumber(defaultNumber);
        }
        #endregion

        public void SetNumber(int number){
            // Values are clamped to 0–99, so 47 uses numbers[4] and numbers[7] and 120 shows 99.
            // The list needs the digit images for 0 to 9 at indices 0 to 9, and the left digit is
            // skipped when no renderer is set.
            number = Mathf.Clamp(number, 0, 99);

            if(leftNumber){
                leftNumber.vectorGraphics = numbers[number / 10];
            }

            rightNumber.vectorGraphics = numbers[number % 10];
        }
    }
}
