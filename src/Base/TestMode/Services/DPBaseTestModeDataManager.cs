/*
 * Keeps the test mode state in PlayerPrefs, loading it once in the constructor and writing it back
 * after every change. Both the preference name and the JSON value are XORed byte by byte with the
 * product name and Base64 encoded, and loading reverses the value with the same key. The
 * constructor reads the runtime config from DPBase.Instance, so that must be available before the
 * manager is created.
 */
namespace DRATEREX.Base.TestMode.Services
{
    using System;
    using System.Text;
    using UnityEngine;

    public class DPBaseTestModeDataManager 
    {
        private DPBaseTestModeData data;
        
        private const string PrefsStoringKey = "TestModeData";
        
        public DPBaseTestModeDataManager () 
        {
            this.data = LoadData();
            // The config can force test mode on but never off, and the change is saved at once.
            if (!this.data.IsTestModeEnabled && DPBase.Instance.RuntimeCoreData.baseInformationData.forceTestModeOn)
            {
                SetIsEnabled(true);
            }

            // Runs after the force step, so whenever test mode ends up off the tier is reset to
            // Production and saved.
            if (!this.data.IsTestModeEnabled)
            {
                SetTierType(DPBaseTestModeTierType.Production);
            }
        }

        public DPBaseTestModeData Data {
            get => this.data;
        }

        public void SetIsEnabled (bool isEnabled) 
        {
            ((IDPBaseTestModeDataSetter) this.data).IsTestModeEnabled = isEnabled;
            // Every setter writes through the setter interface and then saves the whole object, so
            // memory and prefs stay in step.
            SaveData(this.data);
        }

        public void SetTierType (DPBaseTestModeTierType tierType) 
        {
            ((IDPBaseTestModeDataSetter) this.data).TestModeTierType = tierType;
            SaveData(this.data);
        }

        private DPBaseTestModeData LoadData () 
        {
            var defaultTestModeData = new DPBaseTestModeData();

            // The preference name is the constant put through the same XOR and Base64 step, so
            // saving and loading must derive it identically.
            var prefsKey = XORencrypt(PrefsStoringKey, Application.productName);
            if (PlayerPrefs.HasKey(prefsKey)) 
            {
                var jsonData = PlayerPrefs.GetString(prefsKey);
                
                // XORdecrypt and convert back to original string
                var xorDecryptedJsonData = XORdecrypt(jsonData, Application.productName);
                // Overwrites a fresh default object, so with no stored key, or fields absent from
                // the JSON, the values stay false and the enum default.
                JsonUtility.FromJsonOverwrite(xorDecryptedJsonData, defaultTestModeData);
            }

            return defaultTestModeData;
        }

        private void SaveData (DPBaseTestModeData testModeData) 
        {
            var prefsKey = XORencrypt(PrefsStoringKey, Application.productName);
            var jsonData = JsonUtility.ToJson(testModeData);
            
            // XORencrypt and convert to Base64
            var xorEncryptedJsonData = XORencrypt(jsonData, Application.productName);

            PlayerPrefs.SetString(prefsKey, xorEncryptedJsonData);
            // Flushes the prefs to disk now rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }
        
        // Used to encode data
        public static string XORencrypt(string text, string key)
        {
            // Convert to byte array
            var data = Encoding.UTF8.GetBytes(text);

            var xorData = new byte[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                // xorEncrypt and save to byte
                xorData[i] = (byte)(data[i] ^ key[(i % key.Length)]);
            }

            // Convert byte array to Base64 string
            return Convert.ToBase64String(xorData);
        }

        // Used to decode data
        public static string XORdecrypt(string text, string key)
        {
            // Convert to byte array
            var data = Convert.FromBase64String(text);

            var xorData = new byte[data.Length];

            for (var i = 0; i < data.Length; i++)
            {
                // XORing again with the same key character restores the original byte, so
                // decrypting needs exactly the key used to encrypt.
                xorData[i] = (byte)(data[i] ^ key[(i % key.Length)]);
            }
                
            return Encoding.UTF8.GetString(xorData);
        }
    }
}
