/*
 * Runs the menu UI. It finds or creates the persistent Reklama object and shows the stored kill
 * count as the best result. It then forwards play presses to Reklama, which calls back through
 * AdLoaded to enable the play button once an interstitial request finishes.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine;

namespace menu { 
public class Menu : MonoBehaviour {
    [SerializeField]
    private Text bestText;
    [SerializeField]
    private GameObject reklamaPref;
    [SerializeField]
    private Button btnPlay;
    [SerializeField]
    private GameObject loadingText;
    int bestResult = 0;

    Reklama reklama;


        void Start()
    {
        try
        {
            // Find returns null when no object has this name, so GetComponent throws and the catch
            // leaves reklama null, which leads to the prefab being created.
            reklama = GameObject.Find("Reklama").GetComponent<Reklama>();
        }
        catch {}
        if (reklama == null)
        {
            GameObject rekl = Instantiate(reklamaPref);
            // The name lets Find locate this instance in later scenes, where Reklama keeps itself
            // alive.
            rekl.name = "Reklama";
            reklama = rekl.GetComponent<Reklama>();
        }

        if (PlayerPrefs.HasKey("zombieKilled"))
        {
            bestResult = PlayerPrefs.GetInt("zombieKilled");
        }  
        bestText.text = "Your best: "+bestResult+" zombies";
        try
        {
            reklama = GameObject.Find("Reklama").GetComponent<Reklama>();
        }
        catch {}
        reklama.NewSceneOpened();
    }

        public void PlayGame()
        {
            // With reload true, closing the ad, or having none loaded, opens scene 1.
            reklama.SetOpen(true,true);

        }
        public void PlayThisGame()
        {
            try
            {
                reklama.SetOpen(true,false);
            }
            catch { }
        }
        public void OpenMarket()
        {
            Application.OpenURL("market://details?id=" + "com.example.XRobotSpinnerZombie");
        }
        public void GoToMenu()
        {
            SceneManager.LoadScene(0);
        }

        public void AdLoaded()
        {
            btnPlay.interactable = true;
            loadingText.SetActive(false);
        }
}
}
