/*
 * Builds the main menu's user track lists and prepares a chosen track for loading.
 * SetUpUserTrackList scans the persistent data folder for .txt track files, adds one item per file
 * to both scroll lists, and loads a matching .png thumbnail into the new track item's Preview
 * renderer. SetUserTrack reads a track file and the location line from its .nfo file, with Monaco
 * as the default, and stores both in PlayerPrefs. TrytoDelete removes a track's .txt and .png
 * files.
 */
using UnityEngine;
using System.IO;

public class MainMenuHelper : MonoBehaviour {

    /// <summary>
    /// Scroll list of user tracks and the prefab cloned for each one; the newest item in this list
    /// receives the thumbnail.
    /// </summary>
    public UIScrollList TrackScrollList;
    public GameObject TrackListItem;

    public UIScrollList LeaderScrollList;
    public GameObject LeaderListItem;

    void Start () {
	}
	
	void Update () {
	}

    public void SetUpUserTrackList()
    {
        Debug.Log("SetUpUserTrackList");
        // Only .txt files directly in persistentDataPath count as tracks, and each item is
        // labelled with the file name minus its extension.
        string[] filePaths = Directory.GetFiles(Application.persistentDataPath, "*.txt");
        byte[] buffer;
        string location = "Monaco";
        foreach (string name in filePaths)
        {
            Debug.Log("Found Track: " + name);
            // Both lists get an item for the same track, so the track list's newest item sits at
            // index Count - 1 further down.
            TrackScrollList.CreateItem(TrackListItem, Path.GetFileNameWithoutExtension(name));
            LeaderScrollList.CreateItem(LeaderListItem, Path.GetFileNameWithoutExtension(name));


            // Swaps the three-letter extension: for ".../Track.txt", Substring drops "txt" to
            // leave ".../Track.", and appending "png" gives ".../Track.png".
            string PathToThumbnail = name.Substring(0, name.Length - 3);
            PathToThumbnail += "png";
            // Without a thumbnail, the texture load and the .nfo read are both skipped for this
            // track.
            if (!File.Exists(PathToThumbnail)) continue;
            FileStream in_file1 = new FileStream(PathToThumbnail, FileMode.Open, FileAccess.Read);
            try
            {

                // Reads the whole file in one call, casting the long Length to int.
                int numBytesToRead = (int)(in_file1.Length);
                buffer = new byte[numBytesToRead];
                in_file1.Read(buffer, 0, numBytesToRead);
            }
            finally
            {
                in_file1.Close();
            }

            // Fetches the track list's last item, which is the one just created for this file.
            IUIListObject item = TrackScrollList.GetItem(TrackScrollList.Count - 1);
            // The starting size does not matter, because LoadImage replaces the texture's size and
            // contents with the decoded PNG.
            Texture2D Tex = new Texture2D ((int)(Screen.width * 0.7f),(int)(Screen.height * 0.8f), TextureFormat.RGB24, false);
            Tex.LoadImage(buffer);
            Tex.Apply();
            // Needs the list item prefab to have a child named Preview with a renderer.
            item.transform.Find("Preview").renderer.material.SetTexture("_MainTex", Tex);
            
            PathToThumbnail = name.Substring(0, name.Length - 3);
            PathToThumbnail += "nfo";

            // The first line of the .nfo file is the location; a missing file or an empty file
            // falls back to Monaco.
            try
            {
                StreamReader reader = new StreamReader(PathToThumbnail);
                location = reader.ReadLine();
                if (location == null)
                {
                    location = "Monaco";
                }
                reader.Close();
            }
            catch
            {
                //Default to Monaco for older tracks
                location = "Monaco";
            }


        }
    }

    public void SetUserTrack(string trackName)
    {
        // This read has no try block, so a missing track file throws to the caller.
        StreamReader reader = new StreamReader(Application.persistentDataPath + "/" + trackName + ".txt");
        string inline = reader.ReadToEnd();

        Debug.Log("Line Loaded: " + inline.Length + "  " + inline.Contains("\n"));

        reader.Close();

        string location = "Monaco";
        // Same rule as in the list setup: the first .nfo line, or Monaco if the file is missing or
        // empty.
        try
        {
            reader = new StreamReader(Application.persistentDataPath + "/" + trackName + ".nfo");
            location = reader.ReadLine();
            if (location == null)
            {
                location = "Monaco";
            }
            reader.Close();
        }
        catch
        {
            Debug.Log("Track Info File not Found, using Default Location");
            location = "Monaco";
        }
        Debug.Log("Location: " + location);

        
        // Stores the track text, the preview mode, the track name and the scenery under
        // PlayerPrefs keys.
        PlayerPrefs.SetString("InTrackData",inline);
        PlayerPrefs.SetString("InMode","mode_preview");
        PlayerPrefs.SetString("InTrackName",trackName);
        PlayerPrefs.SetString("InScenery", location);
        // A stored scenery value spelled "Monoco" is rewritten to "Monaco".
        if (PlayerPrefs.GetString("InScenery") == "Monoco")
        {
            //Version Condition
            PlayerPrefs.SetString("InScenery", "Monaco");
        }
    }

    public bool TrytoDelete(string trackName)
    {
        // Deletes the .txt and .png files but leaves the .nfo file in place; it returns false only
        // on IOException, and any other exception propagates.
        try
        {
            File.Delete(Application.persistentDataPath + "/" + trackName + ".txt");
            File.Delete(Application.persistentDataPath + "/" + trackName + ".png");
            return true;
        }
        catch (IOException)
        {
            Debug.Log("Couldn't Delete: " + trackName);
            return false;
        }
    }
}
