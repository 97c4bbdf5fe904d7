/*
 * Defines serializable Player quiz-row records, grouped in a PlayerList so the inspector can show
 * and store them, and calls ReadCSV on Start against the assigned text asset.
 */
using UnityEngine;

public class CSVReader : MonoBehaviour
{
    public TextAsset textAssetData;

    [System.Serializable]
    public class Player {
        public int hash;
        public int perlevel;
        public int level;
        public int KTQno;
        public string topic;
        public string question;
        public string a;
        public string b;
        public string c;
        public string d;
        public string correct;
        public string fact;
        public int picno;
    }

    [System.Serializable]
    public class PlayerList{
        public Player[] player;
    }

    /// <summary>
    /// Created inline so the list object exists as soon as the component does.
    /// </summary>
    public PlayerList myPlayerList = new PlayerList();

    // Start is called before the first frame update
    void  Start()
    {
        ReadCSV();
    }

    void ReadCSV(){
    }
}
