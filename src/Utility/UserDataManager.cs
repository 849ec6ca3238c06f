/*
 * Reads and writes one user data file, as text or as bytes, in a folder named itsFolderName inside
 * a "fenrilix" folder in the user's personal folder. Awake finds and creates the folder, and if
 * that fails every later read and write does nothing. All file errors are swallowed, so callers
 * get an empty string or null instead of an exception.
 */
using UnityEngine;
using System.IO;

public class UserDataManager : MonoBehaviour
{
    public string  itsFolderName;
    public string  itsFileName;

    string  itsFolderPath;
    string  itsFilePath;
    bool    itsFileAvailFlag = false;

    void Awake()
    {
        string theFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        bool   isMacOS = (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor);
        string thePath, theName;
        // On macOS the Documents subfolder is used when it exists.
        if (isMacOS){
            string theFolderName = Path.Combine(theFolderPath, "Documents");
            thePath = (Directory.Exists(theFolderName)) ? theFolderName : theFolderPath;
        }else{
            thePath = theFolderPath;
        }
        itsFolderPath = Path.Combine(Path.Combine(thePath, "fenrilix"), itsFolderName);
        if (!Directory.Exists(itsFolderPath)){
            try {
                Directory.CreateDirectory(itsFolderPath);
            }catch(System.Exception){
                // An empty path marks the folder as unusable and leaves itsFileAvailFlag false.
                itsFolderPath = "";
            }
        }
        if (itsFolderPath != ""){
            itsFilePath = Path.Combine(itsFolderPath, itsFileName);
            itsFileAvailFlag = true;
            // If the file is missing from the new place, a file at the same path directly under
            // the personal folder is copied over; when Documents is absent both paths are the same
            // and nothing is copied.
            if (isMacOS){
                if (!File.Exists(itsFilePath)){
                    print("FileNotExists");
                    theName = Path.Combine(Path.Combine(Path.Combine(theFolderPath , "fenrilix"), itsFolderName), itsFileName);
                    if (File.Exists(theName)){
                        print("FileCopy");
                        try {
                            File.Copy(theName, itsFilePath);
                        }catch(System.Exception){}
                    }
                }
            }
        }
    }
    public void WriteString(string theData)
    {
        if (itsFileAvailFlag){
            try {
                File.WriteAllText(itsFilePath, theData);
            }catch(System.Exception){}
        }
    }
    public string ReadString()
    {
        // Returns an empty string when the file is unavailable or cannot be read.
        string theString = "";
        if (itsFileAvailFlag){
            try {
                theString = File.ReadAllText(itsFilePath);
            }catch(System.Exception){}
        }
        return theString;
    }
    public void WriteBytes(byte[] theData)
    {
        if (itsFileAvailFlag){
            try {
                File.WriteAllBytes(itsFilePath, theData);
            }catch(System.Exception){}
        }
    }
    public byte[] ReadBytes()
    {
        // Returns null, not an empty array, on any failure.
        byte[] theBytes = null;
        if (itsFileAvailFlag){
            try {
                theBytes = File.ReadAllBytes(itsFilePath);
            }catch(System.Exception){}
        }
        return theBytes;
    }
}
