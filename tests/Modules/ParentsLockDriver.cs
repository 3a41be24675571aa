// Modules: drives the parents lock on screen as a parent would.
using DPParentsLock;
using TownHost;
using UnityEngine;
using UnityEngine.UI;

namespace TownTests.Modules
{
    public static class ParentsLockDriver
    {
        public static readonly string[] DigitNames =
        {
            "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine"
        };

        /// <summary>The lock on screen, found in the world.</summary>
        public static DPParentsLockManager FindParentsLock()
        {
            return Object.FindObjectOfType<DPParentsLockManager>();
        }

        /// <summary>Reads the digits the parents lock asks for from its question text.</summary>
        public static int[] ParentsLockAnswer(DPParentsLockManager manager)
        {
            string[] words = ((Text)manager.Get("txt_Question")).text.Split(',');
            int[] answer = new int[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                answer[i] = System.Array.IndexOf(DigitNames, words[i].Trim());
            }
            return answer;
        }

        /// <summary>Presses the digit buttons of the lock.</summary>
        public static void EnterDigits(DPParentsLockManager manager, int[] digits)
        {
            Button[] buttons = (Button[])manager.Get("btn_Digits");
            foreach (int digit in digits)
            {
                buttons[digit].Press();
            }
        }

        /// <summary>Passes the parents lock on screen with its right answer.</summary>
        public static void PassParentsLock()
        {
            DPParentsLockManager manager = FindParentsLock();
            EnterDigits(manager, ParentsLockAnswer(manager));
        }
    }
}
