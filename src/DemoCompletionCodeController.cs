/*
 * Shows a per-device demo code. It builds 100 five-character codes from a text file and picks one
 * by hashing the device identifier, so the same device always gets the same code.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;


public class DemoCompletionCodeController : MonoBehaviour{
   
    [SerializeField] private TranslateTextmeshPro textMesh;
    private static int AMOUNT_OF_CODES = 100;


    private void Start(){
        string path = "Assets/Resources/democode.txt";
        string text = File.ReadAllText(path);
        string text1 = Regex.Replace(text, @"\s+|[^\w]", "").ToUpper();
        List<string> strings = new List<string>();
        char[] charArr = text1.ToCharArray();

        string newString = "";
        int index = 0;

        // The remaining word characters are taken in order and wrap to the start of the text. A
        // 12-character text yields codes from characters 0-4, then 5-9, then 10, 11, 0, 1, 2.
        while(strings.Count < AMOUNT_OF_CODES ){

            newString += charArr[index];
            
            if(newString.Length == 5){
                strings.Add(newString);
                newString = "";
            }
            
            index++;
        
            if (index == charArr.Length) {
                index = 0;
            }
        }

        string deviceId = SystemInfo.deviceUniqueIdentifier;

        byte[] hash;
        using(SHA256 sha256 = SHA256.Create()){
            hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(deviceId));
        }

        // C# % keeps the sign of the left operand, so the result lies in -99..99 and is then
        // negated into 0..99.
        int hashInt = BitConverter.ToInt32(hash, 0) % AMOUNT_OF_CODES;
        if (hashInt < 0){
            hashInt = -hashInt;
        } 

        textMesh.setText("$outro/democode", strings[hashInt]);
    }
    
   
   
}
