/*
 * Runs the level select screen. It subscribes to touch events from the observer colliders, shows
 * each level as locked or unlocked for the selected car, and on a tap loads the gameplay or truck
 * selection scene. The isLoading flag is set before any scene load, and from then on later taps
 * are ignored. Paging slides the current page out with iTween, and its oncomplete callback
 * showNextPage slides the target page in and updates the next and prev buttons.
 */
using UnityEngine;

//Level Selection Class
//This class is used in level select where the player selects the next level to play in. Only unlocked levels are available for play.

public class levelselection : MonoBehaviour {

    public ObserverCollider[] allColliders;
    public GameObject[] levels;//array containing the levels displayed in the level select
    public GameObject[] levelPages;
    public static int selectedLevel;//level selected by the player
    public static int lastUnlockedLevel;
	public Transform trBtnNext;
	public Transform trBtnPrev;
	public GameObject popupLoading;
	private bool isLoading;
	public AudioSource auButton;
	public AudioSource auBg;
	private int intUnlockValue;
	public GameObject allbut;
	
	void Awake()
	{
		// Restores normal time and clears the static pause and stop flags on gameplay, so they are
		// cleared each time this scene opens.
		Time.timeScale = 1;
		isLoading = false;
		gameplay.isPaused=false;
		gameplay.isGameStopped=false;
		// currPage comes back from the PlayerPrefs key "currPage", while nextPage starts at 0.
		currPage = PlayerPrefs.GetInt("currPage");
		// Background music is started only when the player did not arrive from the main menu.
		if(!Mainmenu.isFromMenu)
		{
			auBg.gameObject.SetActive(true);
			auBg.Play();
		}
	}

    void Start() {
		allbut.SetActive(true);
              foreach (ObserverCollider col in allColliders)
        {
            // Both handlers are attached to every collider, but only processButtonsUp acts on a
            // tap.
            col.TouchDown += processButtonsDown;
            col.TouchUp += processButtonsUp;
        }
        SetLevels();

     // With more than one page, the buttons are set for page 0, so prev is hidden and next is
     // shown.
     if (CommonFunctions.totalLevelPages > 1)
	 {
		setNextPrevBtns(0);
	 }
       
    }

    void Update() {
		// Escape does the same as btnBack.
		if(Input.GetKey(KeyCode.Escape))
		{
			isLoading = true;
			popupLoading.SetActive(true);
			Application.LoadLevel("trucksel");
		}
    }
   
  
    public void processButtonsDown(ObserverTouch source)//called when player touches the buttons
    {
        
        if (isLoading)
            return;
    }

    public void processButtonsUp(ObserverTouch source)//called when player removes his touch from the buttons
    {
        string colName = source.TouchCollider.name;

		if(isLoading)
		return;
		auButton.Play();
		if(source.TouchCollider.tag=="level")
        {
            // The collider name must be the level number; for example "3" gives selectedLevel 3,
            // and a name that is not a number makes int.Parse throw.
            selectedLevel = int.Parse(colName);

            // The key is built as "level" + number + "player" + car + "locked"; gameplay loads
            // only when its value is not "yes".
            if (CommonFunctions.getGameDictionaryData("level" + selectedLevel + "player" + carselection.selectedCar + "locked") == "yes") {
          
				} else {
				isLoading = true;
				popupLoading.SetActive(true);
				Application.LoadLevel("gameplay");
				}
        }
        else if (colName == "btnBack") {
			isLoading = true;
			popupLoading.SetActive(true);
			Application.LoadLevel("trucksel");
        }
		else if(colName == "btnNext")
		{
			// Example with 3 pages and nextPage 0: currPage becomes 0 and nextPage becomes 1, page
			// 0 slides to local x -32, then showNextPage(1) brings page 1 in.
			if(nextPage < CommonFunctions.totalLevelPages-1)
			{
				currPage = nextPage;
				nextPage++;
			}
			 iTween.MoveTo(levelPages[currPage], iTween.Hash("x", -32, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack,"oncomplete","showNextPage", "oncompleteparams" , nextPage, "oncompletetarget",this.gameObject,"ignoretimescale",true));
		}
		else if(colName == "btnPrev")
		{
			Debug.Log("prev" + nextPage);
			// Mirrors btnNext, but page currPage slides to local x 32 before nextPage slides in.
			if(nextPage > 0)
			{
				currPage = nextPage;
				nextPage--;
			}
			iTween.MoveTo(levelPages[currPage], iTween.Hash("x", 32, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack,"oncomplete","showNextPage", "oncompleteparams" , nextPage, "oncompletetarget",this.gameObject,"ignoretimescale",true));
     
		}
    }
	 int currPage;
	 int nextPage;
	/// <summary>
	/// Sets the buttons by page index: the first page hides prev, the last page hides next, and any
	/// other page shows both.
	/// </summary>
	void setNextPrevBtns(int pgNo)
	{
		if(pgNo == 0)
		{
			trBtnPrev.gameObject.SetActive(false);
			trBtnNext.gameObject.SetActive(true);
		}
		else if(pgNo == CommonFunctions.totalLevelPages-1)
		{
			trBtnPrev.gameObject.SetActive(true);
			trBtnNext.gameObject.SetActive(false);	
		}
		else
		{
			trBtnPrev.gameObject.SetActive(true);
			trBtnNext.gameObject.SetActive(true);
		}
	}
	void showNextPage(int pageNo)
	{
		 // Has no islocal option, so x 0 here is a world position.
		 iTween.MoveTo(levelPages[pageNo], iTween.Hash("x", 0, "time", 0.3f, "easetype", iTween.EaseType.linear, "ignoretimescale",true));
		 setNextPrevBtns(pageNo);
	}
	void doAnim(GameObject obj)
	{
		obj.SetActive(false);
	}

    public void SetLevels() {
        
        // Needs levels to hold at least totalLevels entries, each with "lock" and "unlock"
        // children, and exactly one of the two is shown.
        for (int i = 0; i < CommonFunctions.totalLevels; i++) {
            if (CommonFunctions.getGameDictionaryData("level" + i + "player" + carselection.selectedCar + "locked") == "yes")
			{
                levels[i].transform.FindChild("lock").gameObject.SetActive(true);
                levels[i].transform.FindChild("unlock").gameObject.SetActive(false);
            } else {
                levels[i].transform.FindChild("lock").gameObject.SetActive(false);
                levels[i].transform.FindChild("unlock").gameObject.SetActive(true);
            }
        }
    }
	
	void showAllButtons(bool isShow)
    {
		
        // Each toggle also runs SetLevels again to refresh the lock icons.
        allbut.SetActive(isShow);
		SetLevels();
    }
}
