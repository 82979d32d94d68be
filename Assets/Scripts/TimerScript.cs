/*
 * Runs a level's clock, music, on-screen captions and camera cues. Start reads the saved record
 * for the current level and either plays the scripted tutorial coroutine or starts music and calls
 * Go at once; each tutorial path ends in Go, which switches the camera on and clears the tutorial
 * flag. While the player is alive, Update advances lvlTimer, formats it through Text, and calls
 * Next when a new 15-second stage begins or slowDown is set. The static fields are shared with
 * other scripts, and statics on CameraScript and MotorScript drive music pitch, the timer text and
 * the scanner line.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class TimerScript : MonoBehaviour {
	public  GameObject UnityAnalytics_obj ;
		[System.NonSerialized]
		public static float lvlTimer ;
		[System.NonSerialized]
		public static int  oldM;

		public  string[] track_name ;
		public  AudioClip[] sounds ;

		public  Transform motor ;
		Transform t ;

		public  LineRenderer line ;

		public  TextMesh tMesh ;

		public  TextMesh info_tm ;
		public  Transform info_t ;

		bool timeWarp ;

		public  LensFlare lens ;

		public  Transform lens_t ;

		public  GameObject  new_canvas ;
		public  Text  track_text ;

		public  GameObject  dust ;
		public  GameObject  borders ;

		bool  on ;

		int  fSize ;

		bool  openNewLevel ;

		int  index ;
		float  newRecord ;

		int  stageInt ;
		[System.NonSerialized]
		public static bool  slowDown ;

		int  minutes ;
		int  seconds ;
		 string s;
		 string m;
		 string text;

		Vector3 screenPos ;

		 public AudioSource a ;
		 public AudioSource a_tut ;
		 public AudioSource a_15 ;

		 public  BarrierScript barrier_Script ;

		 public  Camera cam ;
		 public  Transform cam_box ;

		 public  float time ;
		 bool tutorial ;

		 public  Text tut ;
		 public string[] creText ;

		 public  GameObject enemy ;

		 public  GameObject player ;

		 int times ;
		 public  Transform explode ;

		[System.NonSerialized]
		public static float  time_warp;
		float  blockedTimer;

		 public  string[] one ;
		 public  string[] two ;
		 public  string[] three ;
		 public  string[] four ;

		 string[] temp ;

		public Image fire_button;

		/// <summary>
		/// Picks a random track but steps past the last one played (oldM), wrapping to 0, so with
		/// more than one clip a repeat is avoided; e.g. with 3 clips and oldM 2, a roll of 2
		/// becomes 0. Track 1 starts 15 seconds in.
		/// </summary>
		public void Music(){
			int i = Random.Range(0, sounds.Length);
			if (i == oldM)
				if(i+1 == sounds.Length)
					i = 0;
				else
					i++;

			a.clip = sounds[i];
			if(i == 1)
				a.time = 15f;
			track_text.text=track_name[i];
			a.Play();
			oldM = i ;
		}

		/// <summary>
		/// Finds the current clip's index and advances one, wrapping to 0; if the clip is not found
		/// the loop ends at sounds.Length, the increment passes it, and playback restarts at track
		/// 0. Pitch is set to 2.
		/// </summary>
		public void Music_Next(){
			int i ;
			for (i = 0; i < sounds.Length; i++){
				if(a.clip == sounds[i])
					break ;
			}
			i ++ ;

			if(i >= sounds.Length)
				i = 0;

			a.clip = sounds[i];
			if(i == 1)
				a.time = 15f;
			else
				a.time = 0f;
			a.pitch = 2f ;
			track_text.text = track_name[i];
			a.Play();
			oldM = i ;
		}

		/// <summary>
		/// Sets the caption at zero alpha and raises on; Update fades it in and slides info_t down
		/// while on is true, and after 2.5 scaled seconds the caption fades out again.
		/// </summary>
		public IEnumerator Info_Tut(string new_text){
			info_tm.text = new_text;
			info_tm.color = new Color (info_tm.color.r, info_tm.color.g, info_tm.color.b, 0);
			on = true;
			yield return new WaitForSeconds(2.5f);
			on= false;
		}

		public void StopInfo(){
			StopCoroutine("Info_Tut");
			info_tm.text = string.Empty;
			info_tm.color = new Color (info_tm.color.r, info_tm.color.g, info_tm.color.b, 0);
			on = false;
			// Restores normal speed after slow motion from Next or the tutorial.
			Time.timeScale = 1f;
		}

		public void Start () {
			t = transform ;

			index = TitleScript.levelIndex;
			// Reports the level index to the analytics object.
			UnityAnalytics_obj.SendMessage("Level_Unlocked", index);

			lvlTimer = 0;
			openNewLevel = false ;

			times = 0 ;

			StopInfo();
			float newRecord = PlayerPrefs.GetFloat("NewRecord"+index);

			// PlayerPrefs returns 0 for a missing key, so a level without a stored record above 1
			// goes through the tutorial first.
			if(newRecord <= 1)
				StartCoroutine(New_Tutorial());
			else{
				Music();
				Go ();
			}
		}

		/// <summary>
		/// Clears slowDown first so Update does not call this again on the next frame. The 0.05
		/// time scale is eased back to 1 by Update while time_warp is not positive.
		/// </summary>
		public void Next(){
			slowDown = false ;
			StopInfo();
			StartCoroutine(Info_Tut("speed up!"));
			cam.fieldOfView = 160 ;
			cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 2f);
			CameraScript.tc = new Color (0f, 0.25f, 1f);
			CameraScript.bc = Color.black ;
			CameraScript.shakeMgt = 3 ;
			Time.timeScale = 0.05f;

			// Once per level, after 30 seconds, raises the saved progress to index+1, capped so it
			// never goes past 7; reaching it from index 6 starts the credits.
			if (lvlTimer >= 30f && openNewLevel == false){
				openNewLevel = true;
				if(PlayerPrefs.GetInt("Progress Int") < index+1 && PlayerPrefs.GetInt("Progress Int") < 7){
					PlayerPrefs.SetInt("Progress Int", index+1);
					if (index == 6)
						StartCoroutine(New_Credits());
				}

			}
			// Pitch rises 0.1 per stage: at lvlTimer 45, FloorToInt(3) gives 0.8.
			a_15.pitch = 0.5f+0.1f*Mathf.FloorToInt(lvlTimer/15);
			a_15.Play();
			a.pitch = 0.25f ;
		}

		/// <summary>
		/// minutes holds whole seconds and seconds holds hundredths: lvlTimer 7.05 gives 7 and
		/// 705-700 = 5, shown as "07:05". Values of 10 or more get no leading zero.
		/// </summary>
		public void Text(){
			minutes = Mathf.FloorToInt(lvlTimer);
			seconds = Mathf.FloorToInt(lvlTimer*100)-minutes*100;
			if(seconds < 10)
				s = "0";
			else
				s = null;
			if(minutes < 10)
				m = "0";
			else
				m = null;

			text = m + minutes + ":" + s + seconds ;
		}

		public void Shake(){
					
			// Moves the explosion to the motor before triggering it, then sets the shake and
			// background colour.
			explode.position = motor.position ;
			explode.GetComponent<ExplodeScript>().Boom();

			CameraScript.shakeMgt = 2 ;
			CameraScript.bc = Color.blue ;
		}

		public void Update () {

			// Alpha moves 5 per unscaled second, so a fade takes 0.2 real seconds whatever the
			// time scale.
			info_tm.color = new Color (info_tm.color.r, info_tm.color.g, info_tm.color.b, Mathf.MoveTowards(info_tm.color.a, on ? 1f : 0f, (Time.unscaledDeltaTime*5f)));
			info_t.localPosition = new Vector3(info_t.localPosition.x,Mathf.Lerp(info_t.localPosition.y, on ? (-1.5f) : 0f, (Time.unscaledDeltaTime*2.5f)),info_t.localPosition.z);

			// During the tutorial, Cancel stops the tutorial or credits coroutine and starts play;
			// otherwise it kills a living player.
			if(Input.GetButtonDown("Cancel / Quit")){
					if(tutorial){
						StopAllCoroutines();
						Go ();
					}
					else{
						if(!CarScript.dead)
							player.SendMessage("Death");
					}
			}

			if(!CarScript.dead){
				// The clock stays frozen while tutorial text runs.
				if(!tutorial)
					lvlTimer += Time.deltaTime;

				Text();

				if(MotorScript.blocked || CarScript.dead || !CameraScript.on)
					a.pitch = Mathf.Lerp(a.pitch, 0.5f, Time.unscaledDeltaTime*5f);

				else
					a.pitch = Mathf.Lerp(a.pitch, 1f, Time.unscaledDeltaTime*5f);

				if(CameraScript.on){
					if(!MotorScript.blocked){
						if(blockedTimer != 0)
							blockedTimer = 0;

						tMesh.text = text ;
					}
					else{
						tMesh.text = "blocked";
					}
				}
				else{
					tMesh.text = string.Empty;
				}

				// times keeps the previous frame's stage, so Next fires once per 15-second
				// boundary; stage 0 is excluded so the level start does not trigger it.
				stageInt = Mathf.FloorToInt(lvlTimer/15);

				if((stageInt != 0 && times != stageInt) || slowDown)
					Next ();

				times = stageInt ;

				line.SetPosition (0, t.position);
				line.SetPosition (1, lens_t.position);

				// The scanner line from this object to the lens shows only while the camera is
				// off.
				line.SetWidth(CameraScript.on ? 0f : 10f, CameraScript.on ? 0f : 10f);

				t.position = new Vector3 (Mathf.Lerp(t.position.x, motor.position.x ,(Time.unscaledDeltaTime*5f)),t.position.y,t.position.z);


				// When the time scale climbs back above 0.75, one extra shake and blue flash mark
				// the end of slow motion.
				if(Time.timeScale <= 0.75f){
					if(!timeWarp) 
						timeWarp = true;
				}
				else{
					if(timeWarp){
						timeWarp = false;
						CameraScript.shakeMgt += 1.5f;
						CameraScript.bc = Color.blue ;
					}

				}
			}
			else
			{
				// Dead branch: clears the timer text, lowers the music and hides the scanner line.
				if(times != 0)
					times = 0;
				tMesh.text = string.Empty ;
				a.pitch = 0.5f;
				line.SetWidth(0f, 0f);
			}

			// A positive time_warp pulls the time scale toward 0.1; otherwise it recovers to 1 at
			// 1 per unscaled second.
			if(time_warp <= 0){
				if(Time.timeScale < 1)
					Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1f, Time.unscaledDeltaTime);
			}
			else
				Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.1f, Time.deltaTime*4);

			// Decays 0.2 per unscaled second, so a time_warp of 1 lasts five real seconds.
			if(time_warp > 0)
				time_warp -= Time.unscaledDeltaTime/5;


			lens.brightness = CameraScript.on ? Mathf.Lerp(lens.brightness, 1.75f, Time.deltaTime) : 0;
		}

		public IEnumerator New_Tutorial(){	

			yield return new WaitForSeconds(1.5f);

			// Index 0 to 5 shows "level 01" to "level 06"; higher indices show " - " before the
			// raw index.
			info_tm.text = "level "+(index<6 ? "0"+(index+1) :" - "+index);
			info_tm.color = new Color (info_tm.color.r, info_tm.color.g, info_tm.color.b, 0);

			yield return new WaitForSeconds(0.5f);
						
			on = true;

			yield return new WaitForSeconds(1f);

			info_t.localPosition = new Vector3(info_t.localPosition.x,info_t.localPosition.y,10f);

			tut.gameObject.SetActive(true);
			a_tut.Play();
			cam.fieldOfView = 60 ;
			times = 1 ;
			tutorial = true;
			lvlTimer = 0 ;

			player.SendMessage("Undead");

			// Green and blue drop 0.3 per level index, e.g. index 2 gives (1, 0.4, 0.4).
			fire_button.color = new Color(1f, 1f-3f*index/10, 1f-3f*index/10, 1f);

			// Section k plays only when index ≥ k, so level index k shows min(k+1, 4) sections,
			// each held for time seconds after typing (3 where a hint is shown).
			for(int i = 0; i < 4; i++){
				if(index >= i){
					if(i == 0) temp = one;
					else if(i == 1) temp = two;
					else if(i == 2) temp = three;
					else if(i == 3) temp = four;

					float time = 2 ;

					if(index == 0 && i == 0 ){ time = 3 ; StartCoroutine(Info_Tut("touch 'PUSH' to cross the border")); }
					else if(index == 1 && i == 0 ){ time = 3 ; StartCoroutine(Info_Tut("try holding 'PUSH'")); }
					else if(index == 4 && i == 1 ){ time = 3 ; StartCoroutine(Info_Tut("red indicator on screen")); }

					for(int j = 0; j < temp.Length; j++){
						yield return StartCoroutine(CameraScript.Type(tut, temp[j], 1, false));
						yield return new WaitForSeconds(time);
					}
					if(index != 0){
						if(i == 0 )  StartCoroutine(Info_Tut("do you see the 'scanner' line? the distance it can cover has increased"));
							
						// For level index 6, section 0 plays an extra scripted sequence and
						// section 1 ends the tutorial through its own Go and yield break, so the
						// Go after the loop is not reached.
						if(index == 6){
							if(i != 0 && i != 3){
							tut.text = string.Empty;
							on = false;
							yield return new WaitForSeconds(0.5f);
							Shake ();
							cam.fieldOfView = 160 ;
							cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 2f);
							CameraScript.tc = new Color (0f, 0.25f, 1f);
							CameraScript.bc = Color.black ;
							CameraScript.shakeMgt = 3 ;
							times = 1;
							tut.text = "it moves faster\nas time passes.";
							yield return new WaitForSeconds(2f);
							yield return StartCoroutine(CameraScript.Type(tut, "this one's pretty\ndifficult.", 1, false));

							yield return new WaitForSeconds(2f);
							Shake();
							tut.text = string.Empty;
							on = true;
							// Go at the end of this branch calls StopInfo, which resets the time
							// scale to 1, so this 1.5 lasts only for the two-second wait.
							Time.timeScale = 1.5f;
							yield return new WaitForSeconds(2);
							lvlTimer = 0 ;
							Go ();

							yield break;
							}
							else if(i == 3){
								tut.text = string.Empty;
								on = false;
								yield return new WaitForSeconds(0.5f);
								Shake ();
								cam.fieldOfView = 160 ;
								cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 2f);
								CameraScript.tc = new Color (0f, 0.25f, 1f);
								CameraScript.bc = Color.black ;
								CameraScript.shakeMgt = 3 ;
								times = 1;
								tut.text = "it will get even\nfaster.";
								yield return new WaitForSeconds(2f);
								yield return StartCoroutine(CameraScript.Type(tut, "you can...", 1, false));
							}
							else if (i == 0){
								barrier_Script.on = false ;
								yield return new WaitForSeconds(2);
								tut.text = ("\nthe game goes feral.");
								yield return new WaitForSeconds(3);
								tut.text = ("light speed.\nhahahaha");
								yield return new WaitForSeconds(3);
								tut.text = string.Empty;
								Shake();
								yield return new WaitForSeconds(1);
								tut.text = string.Empty;
								yield return new WaitForSeconds(2);
								StartCoroutine(CameraScript.Type(tut, "...try to survive.", 2, true));
								yield return new WaitForSeconds(2);
								tut.text = string.Empty;
								on = false;
								yield return new WaitForSeconds(2);
								Debug.Log("end text");
								// Re-enables the barrier and drops to half speed, which Update
								// eases back to 1.
								barrier_Script.on = true;
								Time.timeScale = 0.5f;
								yield return new WaitForSeconds(2);
								enemy.SendMessage("Die_PL");
								yield return new WaitForSeconds(0.5f);
								Shake ();
								cam.fieldOfView = 160 ;
								cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 2f);
								CameraScript.tc = new Color (0f, 0.25f, 1f);
								CameraScript.bc = Color.black ;
								CameraScript.shakeMgt = 3 ;
								times = 1;
							}
						}
					}
				}
			}
			Go();
		}

		/// <summary>
		/// Shows a "bonus levels" caption, then types the first ten entries of creText, so creText
		/// must hold at least ten. Shakes follow entries 1 and 4, the enemy dies after entry 1, and
		/// Go starts play.
		/// </summary>
		public IEnumerator New_Credits(){

			yield return new WaitForSeconds(1.5f);

			info_tm.text = "bonus levels";

			on = true;

			yield return new WaitForSeconds(3f);

			info_tm.text = string.Empty;

			yield return new WaitForSeconds(1f);

			tut.gameObject.SetActive(true);
			a_tut.Play();
			cam.fieldOfView = 60 ;
			times = 1 ;
			tutorial = true;

			tut.text = string.Empty;

			for(int i = 0; i < 10; i++){
				yield return StartCoroutine(CameraScript.Type(tut, creText[i], 1, false));
				yield return new WaitForSeconds(2);
				if(i == 1 || i == 4){
					Shake ();
					cam.fieldOfView = 160 ;
					cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 2f);
					CameraScript.tc = new Color (0f, 0.25f, 1f);
					CameraScript.bc = Color.black ;
					CameraScript.shakeMgt = 3 ;
					times = 1;
				}
				if(i == 1)
					enemy.SendMessage("Die_PL");

			}

			Go ();
		}

		/// <summary>
		/// Called at the end of every tutorial or credits path and from Cancel. Camera colours are
		/// doubled on each call.
		/// </summary>
		public void Go (){
			StopInfo();
			tut.gameObject.SetActive(false);
			Shake();
			tutorial = false;
			CameraScript.on = true ;
			CameraScript.tc *= 2f ;
			CameraScript.bc *= 2f ;
			// Random.Range(-2, 2) returns -2 to 1 and Mathf.Sign(0) is 1, so the tilt is -90 or
			// +90 with equal odds.
			CameraScript.zAngle = 90*Mathf.Sign(Random.Range(-2,2));
			CameraScript.shakeMgt = 2.5f;
			cam.fieldOfView = 160 ;
			cam_box.position = new Vector3 (cam_box.position.x, cam_box.position.y, 10f);
			dust.SetActive(true);
			// Borders are enabled only in pro mode.
			if(MotorScript.pro_mode)
				borders.SetActive(true);
		}
}
