using UnityEngine;

public class MainGameScript : MonoBehaviour
{
    public static MainGameScript ScriptObject;

    //how far the right wall and the ceiling were moved from their original positions
    public float CameraOffsetX { get; set; }
    public float CameraOffsetY { get; set; }

    public Transform Background;

    public Transform WallL;
    public Transform WallR;
    public Transform Ceiling;

    public int Score{ get; set; }

    public bool GameStarted{ get; set; }

    void Awake()
    {
        ScriptObject = this;

        float r = this.WallR.position.x;
        float t = this.Ceiling.position.y;

        float wallOutsideMoveBy = 0.65f;

        //find edges of the camera, adjust both sides of the game area walls so they barely fit
        Vector3 viewLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 viewRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));

        this.WallL.position = new Vector3(viewLeft.x - wallOutsideMoveBy, WallL.position.y, WallL.position.z);
        this.WallR.position = new Vector3(viewRight.x + wallOutsideMoveBy, WallR.position.y, WallR.position.z);


        //find upper edge of the camera, adjust Ceiling just above its edge
        float ceilingOutsideMoveBy = 0.75f;

        Vector3 viewTop = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));

        this.Ceiling.position = new Vector3(this.Ceiling.position.x,
                                                 viewTop.y + ceilingOutsideMoveBy,
                                                 this.Ceiling.position.z);


        //store the values to calculate camera offset
        CameraOffsetX = r - this.WallR.position.x;
        CameraOffsetY = t - this.Ceiling.position.y;

        GameStarted = false;
    }

    public void StartGame()
    {
        Score = 0;

        ScoresScript.ScriptObject.RemoveAllArrows();

        GameObject currentBall = ObjManagerScript.ScriptObject.GetActiveBall();

        if (SaveLoadScript.SoundOption) currentBall.GetComponent<BallScript>().PuffFX.GetComponent<AudioSource>().Play();

        ObjManagerScript.ScriptObject.MoveBasket(true);

        //let everything else react and show in the game world
        GameStarted = true;

        UIScript.ScriptObject.GameplayUI.Cards.ResetToggleImage();
        UIScript.ScriptObject.GameplayUI.HelpButton.interactable = true;

        if (!SaveLoadScript.TutorialShown)
        {
            UIScript.ScriptObject.PromptUI.EnableTutorial(true);
        }
    }


    public void ClearBackground()
    {
        for (int i = Background.childCount - 1; i >= 0; i--)
        {
            GameObject child = Background.GetChild(i).gameObject;
            Destroy(child);
        }
    }

}
