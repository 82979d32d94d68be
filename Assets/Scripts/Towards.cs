/*
 * Runs one barrier that slides toward the player, grows to a random height when enabled and, for
 * side and trap barriers, shows a detached "Choice" marker that the camera follows. OnEnable
 * resets the per-run state and starts two coroutines: CheckZ retires the object far behind the
 * player, and Scaled grows its height. Update moves the barrier each frame. The first time it
 * passes z = -5, Update compares its x with the player's and, through shared static fields on
 * CameraScript, MotorScript, CarScript and BarrierScript, kills the player, registers a near miss,
 * blocks the controls or sets off a trap explosion.
 */
using UnityEngine;
using System.Collections;

public class Towards : MonoBehaviour {

	public Transform player;
	public CarScript player_script;
	public MotorScript motor_script;
	/// <summary>
	/// Becomes true once the barrier has passed z = -5, so the outcome is judged only once per
	/// activation. OnEnable clears it.
	/// </summary>
	private bool zero;
	private float dist;
  public bool sideBarrier;
  public bool trap; //new trap
  public Transform trapBroke;
  /// <summary>
  /// Either 1 or -1. It mirrors the barrier and its marker on x and decides which side a side
  /// barrier blocks.
  /// </summary>
  private int left;
	public Transform mark;

	public Transform t;
	public GameObject motor;
	// Use this for initialization
	void Start () {
    t.localScale = new Vector3(left,0,1);
    if (sideBarrier || trap)
    {
        mark = t.Find("Choice");
        // Unparenting keeps the marker at its own world position, so the barrier's movement and
        // scale no longer carry it along.
        mark.parent = null;
        Vector3 pos = mark.position;
        pos.y = 1;
        mark.position = pos;
        mark.localScale = new Vector3(left, 1, 1);
    }
	}

  void OnEnable () {
    StartCoroutine(CheckZ());
    zero = false;
    // Random.Range(-2, 2) returns -2, -1, 0 or 1. Mathf.Sign turns -2 and -1 into -1, and 0 and 1
    // into 1, so each side has an even chance.
    left = (int)Mathf.Sign(Random.Range(-2, 2)); //these are to do with bumping through the middle of barriers
    t.localScale = new Vector3(left, 0 ,1);
    //so, barrier grows in height (y, as calculations work off those)
    Vector3 new_scale = new Vector3(left, Random.Range(1f, 3f), 1);
    // Coroutines can only be started on an active object, so growth is skipped otherwise.
    if (gameObject.activeInHierarchy) StartCoroutine(Scaled(new_scale));
    if (sideBarrier || trap)
    {
        // The first enable comes before Start, which looks the marker up too late for it.
        if (!mark) mark = t.Find("Choice");
        mark.gameObject.SetActive(true);
        Vector3 pos = mark.position;
        pos.z = 5;
        mark.position = pos;
        //z is length from player at which we see it appear. 
        pos = mark.position;
        pos.x = t.position.x;
        mark.position = pos;
        mark.localScale = new Vector3(left, 1, 1);
        mark.GetComponent<AudioSource>().pitch = Random.Range(0.45f, 1);
        // The camera tracks the marker until Update hands it back to the player as the barrier
        // passes.
        CameraScript.target = mark;
    }
  }
	
	// this makes the barrier "grow"
	public IEnumerator Scaled (Vector3 new_scale) {
		// Height changes by 5 units per second: growing from 0 to 2 takes 0.4 s. MoveTowards lands
		// exactly on the target, so the equality test ends the loop.
		while (t.localScale.y != new_scale.y) {
            Vector3 scale = t.localScale;
            scale.y = Mathf.MoveTowards(t.localScale.y, new_scale.y, Time.deltaTime*5);
            t.localScale = scale;
            yield return null;
		}
	}
  void OnDisable()
  {
      // Ends CheckZ and Scaled, so the next OnEnable starts fresh copies instead of stacking them.
      StopAllCoroutines();
      if (mark) if (sideBarrier || trap) mark.gameObject.SetActive(false);
  }
	
	
	
  public IEnumerator CheckZ()
  {
      while (true)
      {
          // Checked once a second rather than every frame. Deactivating runs OnDisable, which
          // stops this loop.
          if (t.position.z < -25)
          {
              gameObject.SetActive(false);
          }
          yield return new WaitForSeconds(1);
      }

  }

	// Update is called once per frame
  void Update()
  {
      // Moves 12 × MotorScript.speed units per second along the barrier's negative local z, toward
      // the player.
      t.Translate(-Vector3.forward * Time.deltaTime * MotorScript.speed * 12);
      if (!zero)
      {
          if (t.position.z < -5)
          {
              zero = true;
              if (sideBarrier || trap)
              {
                  mark.gameObject.SetActive(false);
                  if (CameraScript.target == mark) CameraScript.target = CameraScript.player;
              }
              if (!CarScript.dead)
              {
                  // Positive when the player is at a greater x than the barrier. Only its size
                  // matters for the death and near-miss tests.
                  dist = player.position.x - t.position.x;
                  if (!trap)
                  {
                      if (Mathf.Abs(dist) < 5)
                      {
                          // Within 5 units the player is hit, and the barrier is removed at once.
                          player_script.StartCoroutine("Death");
                          gameObject.SetActive(false);
                      }
                      else if (Mathf.Abs(dist) < 10.5f)
                      {
                          if (Time.timeScale == 1) CameraScript.bc = Color.blue;
                          CameraScript.shakeMgt += 1.25f;
                          CameraScript.zAngle = Random.Range(60, 90) * Mathf.Sign(dist);
                          BarrierScript.playSound = true;
                      }
                      if (sideBarrier)
                      {
                          // The controls are blocked when the player is on the side the barrier
                          // covers. For example, with left = 1 and dist = -20, dist < 5 holds, so
                          // it blocks. With left = -1, it blocks only when dist > -5. Passing the
                          // barrier otherwise counts toward BlueBarrier.
                          if (!MotorScript.blocked && ((left == 1 && dist < 5) || (left == -1 && dist > -5))) { motor_script.Blocked(); CameraScript.bc = Color.red; CameraScript.zAngle = 90 * Mathf.Sign(dist); } else
                          {
                              if (Time.timeScale == 1) CameraScript.bc = Color.blue;
                              CameraScript.bc = Color.blue;
                              CameraScript.tc = Color.blue;
                              CameraScript.shakeMgt = Random.Range(1.5f, 1.75f);
                              CameraScript.zAngle = 135 * Mathf.Sign(dist);
                              BarrierScript.playSound = true;
                              int bBar = PlayerPrefs.GetInt("BlueBarrier"); bBar++; PlayerPrefs.SetInt("BlueBarrier", bBar); //blue barriers
                          }
                      }
                  }
                  else //trap barriers
                  {
                      // A trap breaks only if the player passes within 7.5 units of it. Otherwise
                      // it blocks the controls.
                      if (Mathf.Abs(dist) < 7.5f) //causes fireworks
                      {
                          BarrierScript.playSound = true;
                          player.GetComponent<ParticleSystem>().Play();
                          Camera.main.fieldOfView = 140;
                          CameraScript.bc = Color.blue;
                          CameraScript.tc = Color.green / Random.Range(1.5f, 2);
                          trapBroke.transform.position = new Vector3(t.position.x, 1, 0);
                          trapBroke.GetComponent<ExplodeScript>().Boom();
                          CameraScript.shakeMgt = 3;
                          CameraScript.zAngle = Random.Range(-90, 90);
                          int gBar = PlayerPrefs.GetInt("GreenBarrier"); gBar++; PlayerPrefs.SetInt("GreenBarrier", gBar); //green barriers
                      }
                      else
                      {
                          if (!MotorScript.blocked) { motor_script.Blocked(); CameraScript.bc = Color.red; } //kills controls
                      }
                  }
              }
              else if (mark) mark.gameObject.SetActive(false);
          }
      }
  }
}
