/*
 * Defines the animation states and the Player component each shooter carries. A Player registers
 * with the GameController in Awake and resets on its PlayerReset event; once made a bot, it also
 * answers ReadySignal by firing after a delay. Firing sets the fired flag and reports to
 * GameController.RecordPlayerTime with playerIndex.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The numeric value of each state is written to the Animator's state integer, so the order has to
/// match the Animator's transitions.
/// </summary>
public enum AnimStates
{
    Idle,
    Fire,
    Scared,
    Dead
    , Dead2
    , Dead3
    , Dead4

}
public class Player : MonoBehaviour
{
	public bool isDead;
	public bool fired;
	public int playerIndex;
	public bool isBot;
	public int score;
    public float responseTime;
    /// <summary>
    /// Starts high so the first scored response time replaces it.
    /// </summary>
    public float bestResponseTime = 9999;
    public GameController gameController;
    [HideInInspector]
    public AnimStates animState;
    public GameObject bulletIndicator;

	void Awake()
	{
        // Needs an object tagged GameController in the scene.
        gameController =GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>() ;
        gameController.PlayerReset += FireReset;
	}

    public void IncrementScore()
    {
        if (responseTime<bestResponseTime)
        {
            bestResponseTime = responseTime;
        }
        score+=1;
    }

	void Destroy()
	{
        gameController.PlayerReset -= FireReset;
		if (isBot)
		{
			gameController.ReadySignal -= Fire;
		}
	}

	public void FireReset()
	{
		fired = false;
        PlayerDead(false);
		SetAnimState(AnimStates.Idle);
	}

    public void PlayerDead(bool isDead)
    {
        this.isDead = isDead;
    }

	public void Fire()
	{
		// Ignored once this player has fired, is dead, or before the start signal.
		if (!fired && !isDead && gameController.startSignal)
		{
			StartCoroutine(WaitAndFire());
		}
	}

	public void MakeBot()
	{
		isBot = true;
		gameController.ReadySignal += Fire;
        if (GameObject.Find(gameObject.name + "Response"))
        {
            GameObject.Find(gameObject.name + "Response").SetActive(false);
        }
        else
        {
            print("Culprit: " + gameObject.name);
        }
    }

	/// <summary>
	/// Bots wait botResponseTime plus jitter; while the Tutorial flag is 0 they wait 100 seconds
	/// and shoot only if the round has started. Humans wait zero seconds.
	/// </summary>
	private IEnumerator WaitAndFire()
	{
        float waitDuration = 0f;
		if (isBot)
		{
            if (PlayerPrefs.GetInt(PrefKeys.Tutorial, 0) == 0)
            {
                waitDuration = 100f;
            }
            else
            {
                waitDuration = gameController.botResponseTime + UnityEngine.Random.Range(-gameController.botdelayRange, gameController.botdelayRange);
            }
        }
        yield return new WaitForSeconds(waitDuration);
		if (!isDead)
		{
            if (PlayerPrefs.GetInt(PrefKeys.Tutorial,0)==0)
            {
                if (gameController.startRound)
                {
                    fired = true;
                    gameController.RecordPlayerTime(playerIndex);
                }
            }
            else
            {
                fired = true;
                gameController.RecordPlayerTime(playerIndex);
            }

		}


	}

	public void SetAnimState(AnimStates animState)
	{
		this.animState = animState;
        if (animState==AnimStates.Scared)
        {
            print("Scaring");
        }
		GetComponent<Animator>().SetInteger("state", (int)animState);
		if (animState == AnimStates.Idle)
		{
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		}

        // Each death animation increments the stored death count and reports it.
        if(animState == AnimStates.Dead || animState == AnimStates.Dead2 || animState == AnimStates.Dead3 || animState == AnimStates.Dead4 )
        {
            int i = PlayerPrefs.GetInt(PrefKeys.NoOfDeaths, 0);
            i++;
            PlayerPrefs.SetInt(PrefKeys.NoOfDeaths, i);
            FlurryController.Instance.PostEvent(FlurryController.EventID.NoOfLoss, false, new string[] { "Deaths" , i.ToString() });
            gameController.gpg.DieFiftyTimes();
            gameController.gpg.DieHundredTimes();
        }
	}
}

public class Players : Player
{
    
}
