/*
 * Three Unity behaviours live here. The first replays its AudioSource with a random pitch and
 * volume each time it is enabled. The second spawns barriers and an enemy from a fixed pool,
 * reading shared static state from the car, motor and timer scripts; Update starts the two spawn
 * coroutines once the level timer passes their thresholds, and Restart or Stop_All stops them and
 * clears the bStart/eStart flags so they can start again. The third plays fading splash logos and
 * texts on first launch, then loads the Title scene or the "S01" scene.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioScript : MonoBehaviour
{
    public virtual void OnEnable()
    {
	// Float ranges: pitch 0.5–1 and volume 0.8–1, drawn anew on every enable.
	GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.5F, 1);
	GetComponent<AudioSource>().volume = UnityEngine.Random.Range(0.8F, 1);
	GetComponent<AudioSource>().Play();
    }

    public virtual void Update()
    {
    }
}

[Serializable]
public class BarrierScript : MonoBehaviour
{
    [NonSerialized]
    public static int enemyInt;

    [NonSerialized]
    public static bool playSound;

    private float x;

    public Transform motor;

    public Transform enemy;

    public AudioSource a;

    /// <summary>
    /// Integer x of the last barrier placed, so the next barrier can be moved off that column.
    /// </summary>
    private int oldX;

    /// <summary>
    /// Pool index chosen on the previous spawn pass, so the same kind is not picked twice in a row.
    /// </summary>
    private int oldFirst;

    public Transform[] barriers;

    private int enemyRate;

    private int index;

    /// <summary>
    /// Level-timer seconds before enemies start: 1 on levels above 2, otherwise 61.
    /// </summary>
    private int eDelay;

    public TimerScript ts;

    private float z;

    private bool bStart;

    private bool eStart;

    // The index 6 tutorial turns it off while it talks and on again after.
    public bool on = true;

    public virtual void Start()
    {
	index = TitleScript.levelIndex;
	if (index > 2)
	{
	    eDelay = 1;
	}
	else
	{
	    eDelay = 61;
	}
	enemyRate = 10;
	bStart = false;
	eStart = false;
	enemyInt = 0;
    }

    public virtual System.Collections.IEnumerator EnemySpawn()
    {
	StartCoroutine(ts.Info_Tut("be ready!"));
	while (true)
	{
	    if (!CarScript.dead && CameraScript.on && !enemy.gameObject.activeInHierarchy)
	    {
		playSound = true;
		enemy.gameObject.SetActive(true);
		// The integer Range(-2,2) gives -2..1, and Mathf.Sign(0) is 1, so each side is equally
		// likely; the offset is 10..19 units from the motor.
		enemy.position = new Vector3(motor.position.x + Mathf.Sign(UnityEngine.Random.Range(-2, 2)) * UnityEngine.Random.Range(10, 20), 0, -5);
		enemy.rotation = Quaternion.identity;
	    }
	    // The loop only respawns the enemy once the previous one is inactive, checking every
	    // 2.5–10 seconds.
	    yield return new WaitForSeconds(UnityEngine.Random.Range(2.5F, 10));
	}
    }

    public virtual System.Collections.IEnumerator BlockedTip()
    {
	motor.SendMessage("Blocked", true);
	yield return new WaitForSeconds(0.25F);
	// Zeroing the pref stops the level-0 check from starting this tip again; this coroutine never
	// resets Time.timeScale from 0.1.
	PlayerPrefs.SetInt("BlockedTip", 0);
	Time.timeScale = 0.1f;
    }

    public virtual System.Collections.IEnumerator BarrierSpawn()
    {
	// On the first level, a barrier is placed directly under the motor as the tutorial's first
	// obstacle.
	if (index == 0 && CameraScript.on)
	{
	    TimerScript.time_warp = 2;
	    StartCoroutine(ts.Info_Tut("don't stay on the red lines"));
	    barriers[0].position = new Vector3(motor.position.x, -1, transform.position.z);
	    barriers[0].rotation = Quaternion.identity;
	    barriers[0].gameObject.SetActive(true);
	    oldX = (int) barriers[0].position.x;
	    yield return new WaitForSeconds(1);
	}
	while (true)
	{
	    if (!CarScript.dead)
	    {
		z = transform.position.z;
		// Engine exactly 0.2 fails both tests and takes the random-column branch. For example,
		// engine 0.6 with Range giving 1 yields newX 20, so x = motor.x ± 20 by the sign of h (0
		// counts as right), and z drops by 200.
		if (Mathf.Abs(MotorScript.engine) < 0.2f)
		{
		    x = motor.transform.position.x;
		}
		else if (Mathf.Abs(MotorScript.engine) > 0.2f)
		{
		    int newX = UnityEngine.Random.Range(0, 3) * 10;
		    if (Mathf.Abs(MotorScript.engine) > 0.5f)
		    {
			newX += 10;
		    }
		    x = motor.transform.position.x + newX * Mathf.Sign(MotorScript.h);
		    z = z - newX * 10;
		}
		else
		{
		    x = motor.transform.position.x + UnityEngine.Random.Range(-3, 3) * 10;
		}
		if (index == 0 && PlayerPrefs.GetInt("BlockedTip") > 0 && TimerScript.lvlTimer > 5)
		{
		    StartCoroutine(BlockedTip());
		}
		// Levels 0 and 3 pick only from the pool minus its last two entries. Levels 2, 5 and 6 use
		// the whole pool but avoid the last entry while blocked. Other levels exclude the last
		// entry, or take 0 when blocked.
		int first = 0;
		if (index != 0 && index != 3)
		{
		    if (index == 2 || index == 5 || index == 6)
		    {
			first = UnityEngine.Random.Range(0, barriers.Length);
			if (MotorScript.blocked && first == barriers.Length - 1)
			{
			    first = 0;
			}
		    }
		    else if (!MotorScript.blocked)
		    {
			first = UnityEngine.Random.Range(0, barriers.Length - 1);
		    }
		    else
		    {
			first = 0;
		    }
		    if (oldFirst == first)
		    {
			first = UnityEngine.Random.Range(0, barriers.Length - 2);
		    }
		}
		else
		{
		    first = UnityEngine.Random.Range(0, barriers.Length - 2);
		}
		oldFirst = first;
		// Indices 4 and 5 are used directly, so the pool needs at least six entries.
		if (first > 3)
		{
		    // Entries 4 and 5 are never active together; the loser falls back to entry 3, which is
		    // then placed at x through the final else.
		    if (first == 4 && barriers[5].gameObject.activeInHierarchy)
		    {
			first = 3;
		    }
		    if (first == 5 && barriers[4].gameObject.activeInHierarchy)
		    {
			first = 3;
		    }
		    // Nothing spawns while the motor still sits on the last barrier's column.
		    if (!barriers[first].gameObject.activeInHierarchy && motor.position.x != oldX)
		    {
			if (first == 4)
			{
			    barriers[first].position = new Vector3(motor.position.x, -1, z);
			}
			else if (first == 5)
			{
			    // One column to either side of the motor. If that equals oldX, the barrier moves
			    // back onto the motor: motor 50 and x 60 equal to oldX gives 50.
			    x = motor.position.x + Mathf.Sign(UnityEngine.Random.Range(-1F, 1F)) * 10;
			    if (x == oldX)
			    {
				x = x + Mathf.Sign(motor.position.x - x) * 10;
			    }
			    barriers[first].position = new Vector3(x, -1, z);
			}
			else
			{
			    barriers[first].position = new Vector3(x, -1, z);
			}
			barriers[first].rotation = Quaternion.identity;
			barriers[first].gameObject.SetActive(true);
			oldX = (int) barriers[first].position.x;
		    }
		}
		else
		{
		    // This branch reuses the first inactive entry among all but the last two, not
		    // necessarily the one picked, nudging x one column off oldX.
		    for (int i = 0; i < barriers.Length - 2; i++)
		    {
			if (!barriers[i].gameObject.activeInHierarchy)
			{
			    if (x == oldX)
			    {
				x = x + Mathf.Sign(UnityEngine.Random.Range(-1F, 1F)) * 10;
			    }
			    barriers[i].position = new Vector3(x, -1, z);
			    barriers[i].gameObject.SetActive(true);
			    oldX = (int) barriers[i].position.x;
			    break;
			}
		    }
		}
	    }
	    // The interval shrinks with speed: 0.8 s at speed 0 and 0.6 s at speed 45.
	    yield return new WaitForSeconds(0.8F - 0.2f * MotorScript.speed / 45);
	}
    }

    public virtual void Restart()
    {
	StopAllCoroutines();
	for (int b = 0; b < barriers.Length; b++)
	{
	    barriers[b].gameObject.SetActive(false);
	}
	bStart = false;
	eStart = false;
    }

    /// <summary>
    /// Unlike Restart, this also sends "Die" to an active enemy.
    /// </summary>
    public virtual void Stop_All()
    {
	StopAllCoroutines();
	eStart = false;
	bStart = false;
	for (int b = 0; b < barriers.Length; b++)
	{
	    barriers[b].gameObject.SetActive(false);
	}
	if (enemy.gameObject.activeInHierarchy)
	{
	    enemy.SendMessage("Die");
	}
    }

    public virtual System.Collections.IEnumerator Start_All()
    {
	// Waits one second, then starts both spawners only if neither is flagged as running.
	if (!eStart && !bStart)
	{
	    yield return new WaitForSeconds(1);
	    eStart = true;
	    bStart = true;
	    StartCoroutine(BarrierSpawn());
	    StartCoroutine(EnemySpawn());
	}
    }

    public virtual void Update()
    {
	// On level 6, automatic starting stops once the timer reaches 30.
	if (index != 6 || TimerScript.lvlTimer < 30)
	{
	    if (!bStart && TimerScript.lvlTimer > 0.5f)
	    {
		bStart = true;
		StartCoroutine(BarrierSpawn());
	    }
	    if (!eStart && TimerScript.lvlTimer > eDelay)
	    {
		eStart = true;
		StartCoroutine(EnemySpawn());
	    }
	}
	// EnemySpawn raises this flag, and the next frame turns it into Crashed.sound_index 5.
	if (playSound)
	{
	    Crashed.sound_index = 5;
	    playSound = false;
	}
    }
}

[Serializable]
public class BridgeScriptNew : MonoBehaviour
{
    [NonSerialized]
    public static bool once;

    private int index;

    public Camera c;

    public UnityEngine.UI.Image img;

    public UnityEngine.UI.Text txt;

    public Sprite fenvalia_logo;

    public Color fenvalia_color;

    public Sprite jalrilia_logo;

    public string[] texts;

    public virtual void Start()
    {
	if (Screen.fullScreen)
	{
	    Cursor.visible = false;
	}
	else
	{
	    Cursor.visible = true;
	}
	// The static flag lets the intro play only once per run, and only for level index 0 or below.
	// Later visits go to S01 when the index is 0 or above, otherwise to Title.
	if (!once && TitleScript.levelIndex <= 0)
	{
	    once = true;
	    index = -1;
	    StartCoroutine(Intro());
	}
	else
	{
	    index = TitleScript.levelIndex;
	    if (index > -1)
	    {
		Application.LoadLevelAsync("S01");
	    }
	    else
	    {
		Application.LoadLevelAsync("Title");
	    }
	}
    }

    public virtual System.Collections.IEnumerator Intro()
    {
	PlayerPrefs.SetInt("GlobalVolume", 1);
	AudioListener.volume = 1;
	c.backgroundColor = fenvalia_color;
	yield return StartCoroutine(Image_Blink(fenvalia_logo));
	c.backgroundColor = Color.black;
	yield return StartCoroutine(Image_Blink(jalrilia_logo));
	// A stored record of 0 is treated as a first play: default volumes are set and the text cards
	// are shown.
	if (PlayerPrefs.GetFloat("NewRecord0") == 0)
	{
	    PlayerPrefs.SetFloat("Volume", 0.75f);
	    PlayerPrefs.SetFloat("MusicVolume", 0.75f);
	    for (int i = 0; i < texts.Length; i++)
	    {
		yield return StartCoroutine(Text_Blink(texts[i]));
	    }
	}
	Application.LoadLevelAsync("Title");
    }

    public virtual System.Collections.IEnumerator Image_Blink(Sprite new_sprite)
    {
	img.sprite = new_sprite;
	// MoveTowards lands exactly on the target, so the loop ends. At 5 per second a fade takes
	// about 0.2 s, and the logo holds for 1 s.
	while (img.color.a != 1)
	{
	    Color color = img.color;
	    color.a = Mathf.MoveTowards(img.color.a, 1, Time.deltaTime * 5);
	    img.color = color;
	    yield return null;
	}
	yield return new WaitForSeconds(1);
	while (img.color.a != 0)
	{
	    Color color = img.color;
	    color.a = Mathf.MoveTowards(img.color.a, 0, Time.deltaTime * 5);
	    img.color = color;
	    yield return null;
	}
    }

    public virtual System.Collections.IEnumerator Text_Blink(string new_text)
    {
	txt.text = new_text;
	while (txt.color.a != 1)
	{
	    Color color = txt.color;
	    color.a = Mathf.MoveTowards(txt.color.a, 1, Time.deltaTime * 5);
	    txt.color = color;
	    yield return null;
	}
	// Text cards hold for four seconds between their fades.
	yield return new WaitForSeconds(4);
	while (txt.color.a != 0)
	{
	    Color color = txt.color;
	    color.a = Mathf.MoveTowards(txt.color.a, 0, Time.deltaTime * 5);
	    txt.color = color;
	    yield return null;
	}
    }

    public virtual System.Collections.IEnumerator Logo_End()
    {
	// Yielding the AsyncOperation resumes this coroutine only after Title has loaded.
	AsyncOperation async = Application.LoadLevelAsync("Title");
	yield return async;
    }
}
