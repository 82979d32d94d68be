using System;
using UnityEngine;

[Serializable]
public class AudioScript : MonoBehaviour
{
    public AudioScript()
    {
    }

    public virtual void OnEnable()
    {
	// Pitch is picked between half and normal and volume between 0.8 and full, each time the
	// object is enabled, so repeated effects don't sound identical.
	GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.5F, (float) 1);
	GetComponent<AudioSource>().volume = UnityEngine.Random.Range(0.8F, (float) 1);
	GetComponent<AudioSource>().Play();
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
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

    private int oldX;

    private int oldFirst;

    public Transform[] barriers;

    private int enemyRate;

    private int index;

    private int eDelay;

    public TimerScript ts;

    private float z;

    private bool bStart;

    private bool eStart;

    // The index 6 tutorial turns it off while it talks and on again after.
    public bool on = true;

    public BarrierScript()
    {
    }

    static BarrierScript()
    {
    }

    public virtual void Start()
    {
	index = (int) TitleScript.levelIndex;
	// Levels above 2 start the enemy almost at once (lvlTimer over 1); earlier levels hold it back
	// until lvlTimer passes 61.
	if (index > (int) 2)
	{
	    eDelay = (int) 1;
	}
	else
	{
	    eDelay = (int) 61;
	}
	enemyRate = (int) 10;
	bStart = false;
	eStart = false;
	enemyInt = (int) 0;
    }

    public virtual System.Collections.IEnumerator EnemySpawn()
    {
	StartCoroutine(ts.Info_Tut(((string) "be ready!")));
	for (; ; )
	{
	    // At most one enemy exists; a new one is placed only after the previous one is
	    // deactivated.
	    if (!CarScript.dead && CameraScript.on && !enemy.gameObject.activeInHierarchy)
	    {
		playSound = true;
		enemy.gameObject.SetActive(true);
		// The integer Range gives -2 to 1, and Mathf.Sign returns 1 for 0, so the right side comes
		// up three times in four. The offset is 10 to 19 units from the motor.
		enemy.position = new Vector3(motor.position.x + Mathf.Sign((float) UnityEngine.Random.Range((int) (-2), (int) 2)) * UnityEngine.Random.Range((int) 10, (int) 20), (float) 0, (float) (-5));
		enemy.rotation = Quaternion.identity;
	    }
	    // Each spawn check is followed by a random pause of 2.5 to 10 seconds.
	    yield return new WaitForSeconds(UnityEngine.Random.Range(2.5F, (float) 10));
	}
    }

    public virtual System.Collections.IEnumerator BlockedTip()
    {
	motor.SendMessage(((string) "Blocked"), true);
	yield return new WaitForSeconds(0.25F);
	// Writing 0 here means the tip check in BarrierSpawn never starts this tip again.
	PlayerPrefs.SetInt(((string) "BlockedTip"), (int) 0);
	// Play drops to a tenth of normal speed while the tip is shown.
	Time.timeScale = (float) 0.1;
    }

    public virtual System.Collections.IEnumerator BarrierSpawn()
    {
	if (((int) index) == ((int) 0) && ((int) (CameraScript.on ? 1 : 0)) != 0)
	{
	    TimerScript.time_warp = (int) 2;
	    StartCoroutine(ts.Info_Tut(((string) "don't stay on the red lines")));
	    barriers[0].position = new Vector3(motor.position.x, (int) -1, transform.position.z);
	    barriers[0].rotation = Quaternion.identity;
	    barriers[0].gameObject.SetActive(true);
	    oldX = (int) barriers[0].position.x;
	    yield return new WaitForSeconds((float) 1);
	}
	for (; ; )
	{
	    if (((int) (CarScript.dead ? 1 : 0)) == ((int) 0))
	    {
		z = (float) transform.position.z;
		// With the engine below 0.2 the barrier lands on the motor's own column. Above 0.2 it is
		// thrown ahead. At exactly 0.2 the final branch scatters it.
		if (((int) (Mathf.Abs(MotorScript.engine) >= 0.2f ? 1 : 0)) == ((int) 0))
		{
		    x = (float) motor.transform.position.x;
		}
		else if (((int) (Mathf.Abs(MotorScript.engine) <= 0.2f ? 1 : 0)) == ((int) 0))
		{
		    // newX is 0, 10 or 20, plus 10 above engine 0.5, so at most 30. z moves back by ten
		    // times that, e.g. newX 20 puts the barrier 200 units further back.
		    int newX = (int) UnityEngine.Random.Range((int) 0, (int) 3) * 10;
		    if (((int) (Mathf.Abs(MotorScript.engine) <= 0.5f ? 1 : 0)) == ((int) 0))
		    {
			newX += (int) 10;
		    }
		    x = (float) motor.transform.position.x + newX * Mathf.Sign(MotorScript.h);
		    z = (float) z - (int) newX * 10;
		}
		else
		{
		    // The integer Range gives -3 to 2, so the offset is -30 to +20.
		    x = (float) motor.transform.position.x + UnityEngine.Random.Range((int) -3, (int) 3) * 10;
		}
		if (((int) index) == ((int) 0) && PlayerPrefs.GetInt(((string) "BlockedTip")) > ((int) 0) && ((int) (TimerScript.lvlTimer <= 5 ? 1 : 0)) == ((int) 0))
		{
		    StartCoroutine(BlockedTip());
		}
		int first = default(int);
		if (((int) index) != 0 && ((int) index) != 3)
		{
		    if (((int) index) == 2 || ((int) index) == 5 || ((int) index) == 6)
		    {
			// These levels may pick any slot, including the last. The other levels exclude it
			// unless blocked.
			first = (int) UnityEngine.Random.Range((int) 0, barriers.Length);
			if (((int) (MotorScript.blocked ? 1 : 0)) != 0 && ((int) first) == ((int) barriers.Length - 1))
			{
			    first = (int) 0;
			}
		    }
		    else if (!MotorScript.blocked)
		    {
			first = (int) UnityEngine.Random.Range((int) 0, barriers.Length - 1);
		    }
		    else
		    {
			first = (int) 0;
		    }
		    // A repeat of the previous choice is replaced by a pick that leaves out the last two
		    // slots.
		    if (((int) oldFirst) == ((int) first))
		    {
			first = (int) UnityEngine.Random.Range((int) 0, barriers.Length - 2);
		    }
		}
		else
		{
		    first = (int) UnityEngine.Random.Range((int) 0, barriers.Length - 2);
		}
		oldFirst = (int) first;
		// Slots 4 and 5 are special barriers. Each one falls back to slot 3 while the other is
		// active, so the two never appear together.
		if (first > 3)
		{
		    if (((int) first) == ((int) 4) && ((int) (barriers[5].gameObject.activeInHierarchy ? 1 : 0)) != 0)
		    {
			first = (int) 3;
		    }
		    if (((int) first) == ((int) 5) && ((int) (barriers[4].gameObject.activeInHierarchy ? 1 : 0)) != 0)
		    {
			first = (int) 3;
		    }
		    // Nothing spawns while the chosen slot is still active or the motor sits exactly on
		    // the last barrier column.
		    if (((int) (barriers[first].gameObject.activeInHierarchy ? 1 : 0)) == ((int) 0) && motor.position.x != oldX)
		    {
			if (((int) first) == ((int) 4))
			{
			    barriers[first].position = new Vector3(motor.position.x, (float) (-1), z);
			}
			else if (((int) first) == ((int) 5))
			{
			    x = (float) (motor.position.x + Mathf.Sign(UnityEngine.Random.Range(-1F, 1F)) * 10);
			    if (x == oldX)
			    {
				x = (float) x + Mathf.Sign(motor.position.x - x) * 10;
			    }
			    barriers[first].position = new Vector3(x, (float) (-1), z);
			}
			else
			{
			    barriers[first].position = new Vector3(x, (float) (-1), z);
			}
			barriers[first].rotation = Quaternion.identity;
			barriers[first].gameObject.SetActive(true);
			oldX = (int) barriers[first].position.x;
		    }
		}
		else
		{
		    // Only the ordinary slots are scanned, and the first inactive one is used. If all are
		    // busy, this tick spawns nothing.
		    for (int i = 0; i < barriers.Length - 2; i++)
		    {
			if (((int) (barriers[i].gameObject.activeInHierarchy ? 1 : 0)) == ((int) 0))
			{
			    // Shifting one column keeps two barriers in a row off the same x.
			    if (x == oldX)
			    {
				x = (float) x + Mathf.Sign(UnityEngine.Random.Range(-1F, 1F)) * 10;
			    }
			    barriers[i].position = new Vector3(x, (float) (-1), z);
			    barriers[i].gameObject.SetActive(true);
			    oldX = (int) barriers[i].position.x;
			    break;
			}
		    }
		}
	    }
	    // The interval shrinks with speed: 0.8 s at speed 0, 0.6 s at speed 45.
	    yield return new WaitForSeconds((float) 0.8F - 0.2f * (float) MotorScript.speed / 45);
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

    public virtual void Stop_All()
    {
	StopAllCoroutines();
	eStart = false;
	bStart = false;
	for (int b = 0; b < barriers.Length; b++)
	{
	    barriers[b].gameObject.SetActive(false);
	}
	if (((int) (enemy.gameObject.activeInHierarchy ? 1 : 0)) != 0)
	{
	    enemy.SendMessage(((string) "Die"));
	}
    }

    public virtual System.Collections.IEnumerator Start_All()
    {
	// The flags stop a second pair of spawners starting while one already runs. The one-second
	// wait delays the restart.
	if (((int) (eStart ? 1 : 0)) == ((int) 0) && ((int) (bStart ? 1 : 0)) == ((int) 0))
	{
	    yield return new WaitForSeconds((float) 1);
	    eStart = true;
	    bStart = true;
	    StartCoroutine(BarrierSpawn());
	    StartCoroutine(EnemySpawn());
	}
    }

    public virtual void Update()
    {
	// On level 6 spawning waits until lvlTimer falls below 30.
	if (((int) index) == ((int) 6) && !(TimerScript.lvlTimer < 30))
	{
	}
	else
	{
	    if (((int) (bStart ? 1 : 0)) == ((int) 0) && ((int) (TimerScript.lvlTimer > 0.5f ? 1 : 0)) != 0)
	    {
		bStart = true;
		StartCoroutine(BarrierSpawn());
	    }
	    if (((int) (eStart ? 1 : 0)) == ((int) 0) && ((int) (TimerScript.lvlTimer > eDelay ? 1 : 0)) != 0)
	    {
		eStart = true;
		StartCoroutine(EnemySpawn());
	    }
	}
	// The static flag lets the spawn coroutine ask for the enemy sound. Update passes it to
	// Crashed once and then clears it.
	if (((int) (playSound ? 1 : 0)) != 0)
	{
	    Crashed.sound_index = (int) 5;
	    playSound = false;
	}
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class BridgeScriptNew : MonoBehaviour
{
    [NonSerialized]
    public static object once;

    private int index;

    public Camera c;

    public UnityEngine.UI.Image img;

    public UnityEngine.UI.Text txt;

    public Sprite fenvalia_logo;

    public Color fenvalia_color;

    public Sprite jalrilia_logo;

    public string[] texts;

    public BridgeScriptNew()
    {
    }

    public virtual void Start()
    {
	if (UnityEngine.Screen.fullScreen)
	{
	    UnityEngine.Cursor.visible = false;
	}
	else
	{
	    UnityEngine.Cursor.visible = true;
	}
	// once is static and so persists across scene loads. The intro plays only on the first splash
	// with levelIndex at 0 or below. Otherwise the splash goes straight to a scene.
	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(once) && ((int) 0) >= TitleScript.levelIndex)
	{
	    once = true;
	    index = (int) -1;
	    StartCoroutine(Intro());
	}
	else
	{
	    index = (int) TitleScript.levelIndex;
	    if (((int) index) > -1)
	    {
		UnityEngine.Application.LoadLevelAsync(((string) "S01"));
	    }
	    else
	    {
		UnityEngine.Application.LoadLevelAsync(((string) "Title"));
	    }
	}
    }

    public virtual System.Collections.IEnumerator Intro()
    {
	PlayerPrefs.SetInt(((string) "GlobalVolume"), (int) 1);
	AudioListener.volume = (float) 1;
	c.backgroundColor = fenvalia_color;
	yield return StartCoroutine(Image_Blink(fenvalia_logo));
	c.backgroundColor = Color.black;
	yield return StartCoroutine(Image_Blink(jalrilia_logo));
	// A zero stored record is taken as a first run, so default volumes are set and the tips are
	// shown.
	if (PlayerPrefs.GetFloat(((string) "NewRecord0")) == 0)
	{
	    PlayerPrefs.SetFloat(((string) "Volume"), (float) 0.75);
	    PlayerPrefs.SetFloat(((string) "MusicVolume"), (float) 0.75);
	    if (texts.Length > 0)
	    {
		int i = (int) 0;
		while (i < texts.Length)
		{
		    yield return StartCoroutine(Text_Blink(texts[i]));
		    i++;
		}
	    }
	}
	UnityEngine.Application.LoadLevelAsync(((string) "Title"));
    }

    public virtual System.Collections.IEnumerator Image_Blink(Sprite new_sprite)
    {
	img.sprite = new_sprite;
	// MoveTowards reaches the target exactly, so the inequality ends the loop. At rate 5 each fade
	// takes about 0.2 s.
	for (; img.color.a != ((int) 1);)
	{
	    float a = Mathf.MoveTowards(img.color.a, (float) 1, (float) (UnityEngine.Time.deltaTime * 5));
	    Color b = img.color;
	    b.a = a;
	    img.color = b;
	    yield return (object) null;
	}
	yield return new WaitForSeconds((float) 1);
	for (; img.color.a != ((int) 0);)
	{
	    float g = Mathf.MoveTowards(img.color.a, (float) 0, (float) (UnityEngine.Time.deltaTime * 5));
	    Color h = img.color;
	    h.a = g;
	    img.color = h;
	    yield return (object) null;
	}
    }

    public virtual System.Collections.IEnumerator Text_Blink(string new_text)
    {
	txt.text = new_text;
	for (; txt.color.a != ((int) 1);)
	{
	    float a = Mathf.MoveTowards(txt.color.a, (float) 1, (float) (UnityEngine.Time.deltaTime * 5));
	    Color b = txt.color;
	    b.a = a;
	    txt.color = b;
	    yield return (object) null;
	}
	yield return new WaitForSeconds((float) 4);
	for (; txt.color.a != ((int) 0);)
	{
	    float g = Mathf.MoveTowards(txt.color.a, (float) 0, (float) (UnityEngine.Time.deltaTime * 5));
	    Color h = txt.color;
	    h.a = g;
	    txt.color = h;
	    yield return (object) null;
	}
    }

    public virtual System.Collections.IEnumerator Logo_End()
    {
	AsyncOperation async = UnityEngine.Application.LoadLevelAsync(((string) "Title"));
	yield return async;
    }

    public virtual void Main()
    {
    }
}
