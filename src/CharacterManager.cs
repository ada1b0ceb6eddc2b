/*
 * Runs the player character of a drag-to-launch jump game as a state machine. In Standby, Update
 * tracks a drag and CalcJumpParabola previews the arc and sets the launch velocity. Releasing the
 * drag moves the state to JumpReady and then Jumping, where gravity and wind are applied and box
 * casts are matched by object name against scaffolds, obstacles, needles, springs and fans. The
 * shared `hit` field is overwritten by every cast, so each name check reads the most recent cast.
 * Ring triggers freeze time to score a pose, and LateUpdate moves the cameras after each Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Gimmick;

/// <summary>
/// Delayed steps such as the launch, game over and the challenge course scroll are scheduled with
/// WaitAfterExec, which is inherited through the base class.
/// </summary>
public class CharacterManager : MonoBehaviourExtension {
	/// <summary>
	/// Update and LateUpdate switch on this value. StartWait, JumpReady, Landing and Result do
	/// nothing in Update and act as holds while delayed callbacks run, so input and physics stay
	/// off until a callback moves the state on.
	/// </summary>
	public enum State {
		StartWait,
		Standby,
		JumpReady,
		Jumping,
		Fall,
		Landing,
		Damage,
		Result
	}

	/// <summary>
	/// Rating text effects are instantiated under root_ui_anchor at the prefab's own local
	/// position.
	/// </summary>
	public GameObject prefab_ef_good		= null;
	public GameObject prefab_ef_great		= null;
	public GameObject prefab_ef_excellent	= null;
	/// <summary>
	/// Backdrops shown behind a ring pose, chosen by rating: blue for good, green for great and
	/// orange for excellent. They are parented to scene_main.camera_3d.
	/// </summary>
	public GameObject prefab_ef_pose_back_blue		= null;
	public GameObject prefab_ef_pose_back_green		= null;
	public GameObject prefab_ef_pose_back_orange	= null;
	/// <summary>
	/// Spawned at the cast hit point whenever the jumper touches an object whose name contains
	/// "Needle".
	/// </summary>
	public GameObject prefab_ef_thorn		= null;
	public Camera camera_main				= null;
	public Camera camera_back				= null;
	public SceneMain scene_main				= null;
	public Camera camera_tk2d				= null;
    /// <summary>
    /// Its camera rect is saved in Awake and written back in Init, so each run starts from the
    /// scene's original rect.
    /// </summary>
    public tk2dCamera camera_root_tk2d      = null;
    /// <summary>
    /// Active only while a drag is held, and hidden again on release.
    /// </summary>
    public GameObject obj_root_parabola     = null;
    /// <summary>
    /// Dots of the arc preview. The array length and GimmickManager.parabola_quad_num together cap
    /// how many dots are shown. Init scales the dots to the camera distance.
    /// </summary>
    public MeshRenderer[] array_mesh_move   = null;
    public GameObject root_ui_anchor        = null;
	/// <summary>
	/// Assigned from outside this class. The cheer character may be absent, so every use of
	/// char_anim_cheer is guarded by a null check.
	/// </summary>
	[HideInInspector] public GameObject obj_jumper		= null;
	[HideInInspector] public GameObject obj_cheer		= null;
	[HideInInspector] public CharacterAnim char_anim_jumper = null;
	[HideInInspector] public CharacterAnim char_anim_cheer = null;

	/// <summary>
	/// Only gates the debug drawing in OnDrawGizmos and has no effect on play.
	/// </summary>
	[SerializeField]
	bool isEnable = false;
	/// <summary>
	/// Current phase of the jumper. Delayed callbacks also write to it, so a state set now can be
	/// replaced later by a pending WaitAfterExec.
	/// </summary>
	private State state				= State.StartWait;
	/// <summary>
	/// Becomes true only when the press did not hit a UI collider, so a release counts only for a
	/// drag that started on open screen.
	/// </summary>
	private bool is_touch_down		= false;
	/// <summary>
	/// Both positions are in screen pixels. pos_touch_start is fixed at press time and
	/// pos_touch_current follows the pointer.
	/// </summary>
	private Vector3 pos_touch_start	= Vector3.zero;
	private Vector3 pos_touch_current = Vector3.zero;
	/// <summary>
	/// Launch power computed by CalcJumpParabola. Its x component is used as the preview's
	/// horizontal speed.
	/// </summary>
	private Vector3 pull_len		= Vector3.zero;
	/// <summary>
	/// Jumper velocity in units per second. x and y are integrated in Jumping, and z is set only by
	/// needle hits and then integrated in Damage.
	/// </summary>
	private Vector3 jump_move		= Vector3.zero;
	/// <summary>
	/// Grows with the wind values on every frame of aiming and is cleared by Init.
	/// </summary>
	private Vector3 wind_move		= Vector3.zero;
	private Vector3 offset_camera_char	= Vector3.zero;
    /// <summary>
    /// Simulated-time phase of the first preview dot. It advances each frame and wraps below
    /// point_interval, which makes the dots drift along the arc.
    /// </summary>
    private float point_start		= 0f;
    /// <summary>
    /// Simulated seconds between neighbouring preview dots.
    /// </summary>
    private float point_interval	= 0.05f;
	/// <summary>
	/// Set by SetEndScaffoldPos. The End landing branch and the PosEndScaffold properties
	/// dereference it, so it must be set before the jumper reaches an End object.
	/// </summary>
	private GameObject obj_end_scaffold = null;
	private BoxCollider col_end_scaffold = null;
	/// <summary>
	/// Respawn point used by SetRetry. It is recorded on SetStandby, on a challenge landing and
	/// after each challenge scroll.
	/// </summary>
	private Vector3 current_jumper_pos = Vector3.zero;
	/// <summary>
	/// Camera position minus jumper position, captured in Init before the intro camera offset.
	/// LateUpdate and the challenge scroll derive camera targets from it.
	/// </summary>
	private Vector3 pos_camera_offset_main = Vector3.zero;
	/// <summary>
	/// Copy of the tk2d camera rect taken in Awake.
	/// </summary>
	private Rect tk2dcamera_rect	= new Rect(0,0,0,0);

	/// <summary>
	/// Shared output of every BoxCast in this class, including the ones in IsHitRight, IsHitLeft,
	/// IsHitTop, IsHitDown and OnDrawGizmos. Code that reads it after calling one of those methods
	/// sees that method's result.
	/// </summary>
	private RaycastHit hit			= new RaycastHit();
	/// <summary>
	/// Stays true from a ring capture until the pose name effect appears 0.3 s later. During that
	/// time LateUpdate keeps the camera in pose framing.
	/// </summary>
	private bool is_pose_waiting	= false;
	/// <summary>
	/// Lerp factor from 0 to 1 for the sub-character rotation. JumperRotChange feeds it from an
	/// iTween value tween.
	/// </summary>
	private float jumper_rot_time	= 0f;

	// スコア
	private int current_ring_score	= 0;
	/// <summary>
	/// Rings captured in the current attempt. Landing with fewer than scene_main.CurrentRingNum
	/// counts as a failure.
	/// </summary>
	private int current_ring_num	= 0;
	/// <summary>
	/// Holds the lowest rate number seen in this attempt. It starts at RATE_EXCELLENT and is only
	/// ever lowered, by ring ratings and the stage landing rating.
	/// </summary>
	private int current_stage_rate	= Define.RATE_EXCELLENT;
	/// <summary>
	/// Number of challenge courses cleared, passed to UpdateChallengeStageData. SetStandby resets
	/// it to 0.
	/// </summary>
	private int current_progress	= 0;

	// 広告
	private bool is_ad_retry	= false;

	/// <summary>
	/// Downward acceleration in units per second squared. Flight, the arc preview, the fan push and
	/// the wind zones are all scaled from it.
	/// </summary>
	const float DOWN_GRAVITY				= 14.7f;
	/// <summary>
	/// Drag threshold in screen fractions. A release whose combined x and y pull is below it
	/// cancels the jump.
	/// </summary>
	const float CANCEL_POWER_DIR			= 0.05f;
	/// <summary>
	/// Reference camera z for sizing the preview dots. DEF_CAMERA_Z below is a separate reference
	/// used for scaling the pull.
	/// </summary>
	const float CAMERA_DEF_Z				= -8.11f;
	/// <summary>
	/// Rating distances. A distance at or below 0.75 rates great, and excellent needs 0.35 or less
	/// at a ring or 0.3 or less from the scaffold centre.
	/// </summary>
	const float RATE_GREAT_DIS				= 0.75f;
	const float RATE_EXCELLENT_RING_DIS		= 0.35f;
	const float RATE_EXCELLENT_SCAFFOLD_DIS	= 0.3f;
	/// <summary>
	/// Points for a perfect hit. Scores are computed as 250 × (3 − distance), so a distance of 3 or
	/// more earns nothing.
	/// </summary>
	const int	SCORE_CHALLENGE_BASE		= 250;
	/// <summary>
	/// Pull caps, before the camera-distance factor, for the horizontal and vertical drag in
	/// CalcJumpParabola.
	/// </summary>
	const float TOUCH_X_LENGTH_MAX			= 150;
	const float TOUCH_Y_LENGTH_MAX			= 450;
	const float DEF_CAMERA_Z				= -8.98f;
	/// <summary>
	/// How far past a scaffold edge the jumper may land before it topples off instead of landing.
	/// </summary>
	const float SCAFFOLD_FALL_DIS			= 0.1f;

	/// <summary>
	/// Top-left corner of the end scaffold's box collider in the scaffold's parent space: position
	/// plus collider centre, minus half the width, plus half the height. For example, x = 10,
	/// centre 0 and width 2 give a left edge of 9.
	/// </summary>
	Vector2 PosEndScaffoldLeft {
		get {
			var _pos = obj_end_scaffold.transform.localPosition;
			return new Vector2(
				_pos.x + col_end_scaffold.center.x - col_end_scaffold.size.x/2,
				obj_end_scaffold.transform.localPosition.y + col_end_scaffold.center.y + col_end_scaffold.size.y/2);
		}
	}

	/// <summary>
	/// Top-right corner, built the same way but adding half the width. With the same numbers the
	/// right edge is 11.
	/// </summary>
	Vector2 PosEndScaffoldRight {
		get {
			var _pos = obj_end_scaffold.transform.localPosition;
			return new Vector2(_pos.x + col_end_scaffold.center.x + col_end_scaffold.size.x/2,
				               obj_end_scaffold.transform.localPosition.y + col_end_scaffold.center.y + col_end_scaffold.size.y/2);
		}
	}

	/// <summary>
	/// Rate exposed one above the stored value. The same +1 form is written to PlayerPrefs.
	/// </summary>
	public int CurrentStageRate {
		get { return current_stage_rate + 1;}
	}

	/// <summary>
	/// Per-frame driver of input, flight and collision. The cases run only for the current state,
	/// and several branches return early so that later checks in the same frame are skipped.
	/// </summary>
	public void Update () {
		switch ( state ) {
			case State.StartWait: { }
				break;
			case State.Standby: {
				// On release after a valid press, the preview is hidden and the drag is judged
				// either as a cancel or as a launch.
				if ( Input.GetMouseButtonUp(0) && is_touch_down ) {
					is_touch_down = false;
					obj_root_parabola.SetActive(false);

					// なにも変更が合っていなければキャンセル
					float _px = ( pos_touch_start.x - pos_touch_current.x ) / Screen.width;
					float _py = ( pos_touch_start.y - pos_touch_current.y ) / Screen.height;
					// The pull is measured as start minus current, so dragging left and down adds
					// power. For example, 3% of the width left and 1% of the height down sum to
					// 0.04, which is below 0.05 and cancels.
					if ( _px + _py < CANCEL_POWER_DIR ) {
						char_anim_jumper.SetAnim(CharacterAnim.Param.CancelSquat);
					} else {
						// Detaches the jumper from any scaffold parent so that flight runs in
						// root_create_3d local space, the same space the preview used.
						obj_jumper.transform.parent = scene_main.root_create_3d.transform;

						// 射出前ウェイト
						WaitAfterExec(0.15f, () => {
							// サウンド
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("jump");

							// Runs 0.15 s after release: it plays the jump sound and animation,
							// then sets Jumping so the physics begins.
							char_anim_jumper.SetAnim(CharacterAnim.Param.Wink, false);
							char_anim_jumper.SetAnim(CharacterAnim.Param.GoJump);
							state = State.Jumping;
						});

						// The launch smoke appears halfway through the 0.15 s wind-up, at the
						// jumper's position at that moment.
						WaitAfterExec(0.075f, () => {
							var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
							_effect_obj.transform.parent = scene_main.root_create_3d.transform;
							_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );
						});

						// JumpReady blocks input during the wind-up. jump_move keeps the velocity
						// the last preview frame computed.
						state = State.JumpReady;
					}
				}

				// The preview also writes jump_move, so the final frame of the held drag decides
				// the launch velocity.
				if ( is_touch_down ) {
					CalcJumpParabola();
				}

				// A new press hides the tutorial even when the press lands on UI.
				if ( Input.GetMouseButtonDown(0) ) {
					if ( scene_main.obj_root_tutorial.activeSelf ) {
						scene_main.obj_root_tutorial.SetActive(false);
					}

					// タッチ位置がUIの場合はキャラクターをタッチさせない
					Ray _ray = camera_tk2d.ScreenPointToRay(Input.mousePosition);
					RaycastHit _hit;
					// The ray goes through the tk2d UI camera, and any collider it hits is treated
					// as UI, which blocks the drag.
					if ( Physics.Raycast(_ray, out _hit, Mathf.Infinity) == false ) {
						pos_touch_start = Input.mousePosition;
						pos_touch_current = Input.mousePosition;
						is_touch_down = true;
						char_anim_jumper.SetAnim(CharacterAnim.Param.GoSquat);
						obj_root_parabola.SetActive(true);

						// Stacks all dots just above the jumper so the first preview frame does
						// not flash the positions from the last aim.
						for(int i=0; i<array_mesh_move.Length; ++i) {
							array_mesh_move[i].transform.SetLocalPosition(obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y+0.2f, 0f);
						}
					}
				}
			}
				break;
			case State.JumpReady: { }
				break;
			case State.Jumping: {
				// While a ring pose has frozen time, flight stops completely and no casts run.
				if ( TimeManager.TimeScale <= 0f ) {
					return;
				}
				char_anim_jumper.CheckWig();
				// Position is advanced with the old velocity before gravity and wind update it.
				obj_jumper.transform.SetLocalPositionX( obj_jumper.transform.localPosition.x + (jump_move.x*TimeManager.DeltaTime) );
				obj_jumper.transform.SetLocalPositionY( obj_jumper.transform.localPosition.y + (jump_move.y*TimeManager.DeltaTime) );
				jump_move.y -= DOWN_GRAVITY*TimeManager.DeltaTime;
				// Wind changes the velocity by 14.7/10/20 = 0.0735 × wind × dt per frame. For
				// example, wind 1 at dt 0.02 adds about 0.00147.
				jump_move.x += DOWN_GRAVITY/10*TimeManager.DeltaTime/20*SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal;
				jump_move.y += DOWN_GRAVITY/10*TimeManager.DeltaTime/20*SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical;

				// A spring bounce clears this flag so the side-collision pass is skipped for that
				// frame.
				bool _is_landing = true;

				// Ground checks run only while the jumper is descending, so rising through a
				// platform never lands on it.
				if ( jump_move.y < 0f ) {
					// 落下モーション
					if ( char_anim_jumper.CurrentParam != CharacterAnim.Param.GoPase &&
						 char_anim_jumper.CurrentParam != CharacterAnim.Param.GoDown &&
						 char_anim_jumper.CurrentParam != CharacterAnim.Param.GoDownToPose &&
						 char_anim_jumper.CurrentParam != CharacterAnim.Param.GoDirectDown ) {
						// Switches to the falling motion unless a pose or a falling animation is
						// already playing.
						char_anim_jumper.SetAnim(CharacterAnim.Param.GoDirectDown);
					}

					bool _hit = false;
					bool _right_hit = IsHitRight();
					bool _left_hit = IsHitLeft();
					// Half-size of the landing box: 30% of the jumper's x scale, halved.
					float _box_width = obj_jumper.transform.lossyScale.x*0.3f*0.5f;
					Vector3 _origin = new Vector3(obj_jumper.transform.position.x,
										   obj_jumper.transform.position.y + 1f,
										   obj_jumper.transform.position.z);
					// Casts downward with no distance limit from 1 unit above the jumper. It fills
					// `hit` with the nearest surface below, and each name check that follows reads
					// that result.
					if ( Physics.BoxCast(_origin, Vector3.one*_box_width, Vector3.down, out hit, obj_jumper.transform.rotation) ) {
						_hit = true;
					}

					if ( _hit ) {
						// The name checks below are separate ifs rather than else-ifs, so they are
						// all tested against the same hit in order.
						if ( hit.transform.gameObject.name.Contains("Start") == true ) {
							// ゴールに着地した
							if ( obj_jumper.transform.localPosition.y <= hit.point.y ) {
								// Coming back down on the start scaffold is a failure: the jumper
								// is snapped onto it and the run ends after 1.25 s.
								obj_jumper.transform.SetLocalPositionY( hit.point.y );
								jump_move.x = 0f;
								char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
								char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);

								// サウンド
								switch ( char_anim_jumper.CurrentCharacter ) {
									case CharacterAnim.Character.Saito: {
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("complaint_0");
									}
										break;
									case CharacterAnim.Character.Takashi: {
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("gameover_0");
										SingletonMonoBehaviour<AudioManager>.Instance.IsDuplicate = true;
									}
										break;
								}

								// In stage mode this ends the game. In challenge mode it may first
								// offer a video-ad retry.
								WaitAfterExec(1.25f, () => {
									switch( scene_main.game_mode ) {
										case SceneMain.GameMode.Stage:
											DoGameOver();
											break;
										case SceneMain.GameMode.Challenge:
											ChallengeVideoAdRetry();
											break;
									}

								});

								var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
								_effect_obj.transform.parent = scene_main.root_create_3d.transform;
								_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );

								state = State.Landing;
							}
						}

						if ( hit.transform.gameObject.name.Contains("End") == true ) {
							// ゴール足場に着地した
							if ( obj_jumper.transform.localPosition.y <= PosEndScaffoldLeft.y ) {
								// The landing height is the collider top, not the cast point.
								// Horizontal speed is zeroed before the edge checks.
								obj_jumper.transform.SetLocalPositionY( PosEndScaffoldLeft.y );
								jump_move.x = 0f;

								// Landing beyond an edge by 0.1 or more topples the jumper. For
								// example, with the right edge at 11, x = 11.05 lands, while x =
								// 11.2 falls off.
								if ( PosEndScaffoldRight.x < obj_jumper.transform.localPosition.x ) {
									if ( Mathf.Abs(obj_jumper.transform.localPosition.x - PosEndScaffoldRight.x) >= SCAFFOLD_FALL_DIS ) {
										char_anim_jumper.SetAnim(CharacterAnim.Param.GoDistanceFallRight);
										// The jumper is knocked away from the scaffold centre: +1
										// to the right, or −2 to the left. It also gets an upward
										// kick of 2, and Damage handles the motion from there.
										if ( obj_jumper.transform.localPosition.x > obj_end_scaffold.transform.localPosition.x ) {
											jump_move.x = 1f;
										} else {
											jump_move.x = -2f;
										}
										jump_move.y = 2f;
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision");
										SingletonMonoBehaviour<GimmickManager>.Instance.Stop();
										state = State.Damage;
										return;
									}
								}

								if ( PosEndScaffoldLeft.x > obj_jumper.transform.localPosition.x ) {
									if ( Mathf.Abs(obj_jumper.transform.localPosition.x - PosEndScaffoldLeft.x) >= SCAFFOLD_FALL_DIS ) {
										char_anim_jumper.SetAnim(CharacterAnim.Param.GoDistanceFallLeft);
										if ( obj_jumper.transform.localPosition.x > obj_end_scaffold.transform.localPosition.x ) {
											jump_move.x = 1f;
										} else {
											jump_move.x = -2f;
										}
										jump_move.y = 2f;
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision");
										SingletonMonoBehaviour<GimmickManager>.Instance.Stop();
										state = State.Damage;
										return;
									}
								}

								// 位置からスコアを求める
								float _scaffold_dis = Mathf.Abs(obj_end_scaffold.transform.localPosition.x + col_end_scaffold.center.x - obj_jumper.transform.localPosition.x);
								// Distance from the collider centre, capped at 3 so the score
								// cannot go below zero.
								if ( _scaffold_dis >= 3f ) { _scaffold_dis = 3f; }
								// For example, a distance of 0.5 gives 250 × 2.5 = 625 points,
								// which are added to the score still pending for this attempt.
								float _score = SCORE_CHALLENGE_BASE * ( 3f - _scaffold_dis );
								current_ring_score += (int)_score;

								// 着地エフェクト
								var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
								_effect_obj.transform.parent = scene_main.root_create_3d.transform;
								_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );

								state = State.Landing;

								// 着地サウンド
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("landing");

								// A landing that missed any ring fails even when it is on the
								// scaffold. If the scaffold's GimmickObject moves, it is stopped.
								if ( current_ring_num < scene_main.CurrentRingNum ) {
									obj_jumper.transform.SetLocalPositionY( hit.point.y );
									jump_move.x = 0f;
									char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
									char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);

									// サウンド
									switch ( char_anim_jumper.CurrentCharacter ) {
										case CharacterAnim.Character.Saito: {
											SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("complaint_0");
										}
											break;
										case CharacterAnim.Character.Takashi: {
											SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("gameover_0");
                                            SingletonMonoBehaviour<AudioManager>.Instance.IsDuplicate = true;
										}
											break;
									}

									WaitAfterExec(1.25f, () => {
										switch( scene_main.game_mode ) {
											case SceneMain.GameMode.Stage:
												DoGameOver();
												break;
											case SceneMain.GameMode.Challenge:
												ChallengeVideoAdRetry();
												break;
										}
									});

									// Assumes the landed object has a GimmickObject component.
									var _go_obj = hit.transform.gameObject.GetComponent<GimmickObject>();
									if ( _go_obj.type_move != MoveType.None ) {
										_go_obj.Stop();
									}
								} else {
									switch( scene_main.game_mode ) {
										case SceneMain.GameMode.Stage: {
											int _rate_num = Define.RATE_GOOD;
											// The landing is rated by distance from centre: up to
											// 0.3 is excellent, up to 0.75 is great, and anything
											// farther is good. For example, 0.5 rates great.
											if ( _scaffold_dis <= RATE_GREAT_DIS ) {
												_rate_num = Define.RATE_GREAT;
											}
											if ( _scaffold_dis <= RATE_EXCELLENT_SCAFFOLD_DIS ) {
												_rate_num = Define.RATE_EXCELLENT;
											}

											// Keeps the worst rating of the attempt, counting both
											// the rings and this landing.
											if ( _rate_num < current_stage_rate ) {
												current_stage_rate = _rate_num;
											}

											GameObject _pose_effect = null;
											switch ( _rate_num ) {
												case Define.RATE_GOOD: {
													// good
													_pose_effect = Instantiate( prefab_ef_good );
													_pose_effect.transform.parent = root_ui_anchor.transform;
													_pose_effect.transform.localPosition = prefab_ef_good.transform.localPosition;

													// サウンド
													switch ( char_anim_jumper.CurrentCharacter ) {
														case CharacterAnim.Character.Saito: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("good_1");
														}
															break;
														case CharacterAnim.Character.Takashi: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("good_0");
														}
															break;
													}
												} break;
												case Define.RATE_GREAT: {
													// great
													_pose_effect = Instantiate( prefab_ef_great );
													_pose_effect.transform.parent = root_ui_anchor.transform;
													_pose_effect.transform.localPosition = prefab_ef_great.transform.localPosition;

													// サウンド
													switch ( char_anim_jumper.CurrentCharacter ) {
														case CharacterAnim.Character.Saito: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("great_1");
														}
															break;
														case CharacterAnim.Character.Takashi: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("great_0");
														}
															break;
													}
												} break;
												case Define.RATE_EXCELLENT: {
													// excellent
													_pose_effect = Instantiate( prefab_ef_excellent );
													_pose_effect.transform.parent = root_ui_anchor.transform;
													_pose_effect.transform.localPosition = prefab_ef_excellent.transform.localPosition;

													// サウンド
													switch ( char_anim_jumper.CurrentCharacter ) {
														case CharacterAnim.Character.Saito: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("excellent_1");
														}
															break;
														case CharacterAnim.Character.Takashi: {
															SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("excellent_0");
														}
															break;
													}
												} break;
											}
											// The rating text is moved to y = 0 on the UI anchor.
											_pose_effect.transform.SetLocalPositionY( 0f );

											// ポーズ取得サウンド
											SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("pose");

											// The +1 form is stored per stage under a key built
											// from the zero-padded stage number. With a default of
											// 0, the first clear is always saved, and after that
											// only a better value replaces it.
											if ( current_stage_rate+1 > PlayerPrefs.GetInt(Define.SAVE_STAGE_VALUATION+SingletonMonoBehaviour<GameManager>.Instance.selectStageNo.ToString("000"), 0) ) {
												PlayerPrefs.SetInt(Define.SAVE_STAGE_VALUATION+SingletonMonoBehaviour<GameManager>.Instance.selectStageNo.ToString("000"), current_stage_rate+1);
												SingletonMonoBehaviour<GameManager>.Instance.StageValuation[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo] = current_stage_rate+1;
											}

											char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
											char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);
											if ( char_anim_cheer != null ) {
												// The cheer character, if present, plays one of two
												// reactions with equal chance.
												char_anim_cheer.SetAnim( UnityEngine.Random.Range(0,2)==0?CharacterAnim.Param.GoApplause:CharacterAnim.Param.GoRejoice);
											}

											// The clear pose plays at 0.8 s. At 1.8 s the scene
											// clear runs and the state becomes Result.
											WaitAfterExec(0.8f, () => {
												char_anim_jumper.SetAnim(CharacterAnim.Param.GoClear);
											});

											WaitAfterExec(1.8f, () => {
												scene_main.DoClear();
												state = State.Result;
											});

											var _go_obj = hit.transform.gameObject.GetComponent<GimmickObject>();
											_go_obj.Stop();
										}
											break;
										case SceneMain.GameMode.Challenge: {
											// In challenge mode, a landing that missed rings goes
											// to the ad-retry path after 0.75 s.
											if ( current_ring_num < scene_main.CurrentRingNum ) {
												// 全部のポーズをとることができずに失敗　リトライ
												obj_jumper.transform.SetLocalPositionY( hit.point.y );

												jump_move.x = 0f;
												char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
												char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);
												WaitAfterExec(0.75f, () => {
                                                    ChallengeVideoAdRetry();
												});
											} else {
												// 現在のキャラ位置を保存
												current_jumper_pos = obj_jumper.transform.localPosition;

												// ポーズ評価
												var _effect_ob = Instantiate( Resources.Load("Effect_ChallengeScore") ) as GameObject;
												// The score effect is parented to the UI camera and
												// shows the rating together with the pending score.
												_effect_ob.transform.parent = camera_tk2d.transform;
												var _ef_script = _effect_ob.GetComponent<EffectChallengeScore>();

												// Uses the same distance thresholds as stage mode.
												int _rate_num = Define.RATE_GOOD;
												if ( _scaffold_dis <= RATE_GREAT_DIS ) {
													_rate_num = Define.RATE_GREAT;
												}
												if ( _scaffold_dis <= RATE_EXCELLENT_SCAFFOLD_DIS ) {
													_rate_num = Define.RATE_EXCELLENT;
												}
												_ef_script.Set(_rate_num, current_ring_score);

												GameObject _pose_effect = null;
												switch ( _rate_num ) {
													case Define.RATE_GOOD: {
														// good
														_pose_effect = Instantiate(prefab_ef_good);
														_pose_effect.transform.parent = root_ui_anchor.transform;
														_pose_effect.transform.localPosition = prefab_ef_good.transform.localPosition;

														// サウンド
														switch ( char_anim_jumper.CurrentCharacter ) {
															case CharacterAnim.Character.Saito: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("good_0");
															}
																break;
															case CharacterAnim.Character.Takashi: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("good_1");
															}
																break;
														}
													} break;
													case Define.RATE_GREAT: {
														// great
														_pose_effect = Instantiate(prefab_ef_great);
														_pose_effect.transform.parent = root_ui_anchor.transform;
														_pose_effect.transform.localPosition = prefab_ef_great.transform.localPosition;

														// サウンド
														switch ( char_anim_jumper.CurrentCharacter ) {
															case CharacterAnim.Character.Saito: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("great_0");
															}
																break;
															case CharacterAnim.Character.Takashi: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("great_1");
															}
																break;
														}
													} break;
													case Define.RATE_EXCELLENT: {
														// excellent
														_pose_effect = Instantiate(prefab_ef_excellent);
														_pose_effect.transform.parent = root_ui_anchor.transform;
														_pose_effect.transform.localPosition = prefab_ef_excellent.transform.localPosition;

														// サウンド
														switch ( char_anim_jumper.CurrentCharacter ) {
															case CharacterAnim.Character.Saito: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("excellent_0");
															}
																break;
															case CharacterAnim.Character.Takashi: {
																SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("excellent_1");
															}
																break;
														}
													} break;
												}
												// Placed at y = 150 on the UI anchor, where stage
												// mode uses 0.
												_pose_effect.transform.SetLocalPositionY(150f);
												// ポーズ取得サウンド
												SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("pose");

												// Banks the attempt's score, then resets the pending
												// score and the rating for the next course.
												scene_main.CurrentScore += current_ring_score;
												current_ring_score = 0;
												current_stage_rate = Define.RATE_EXCELLENT;

												char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);											
												char_anim_jumper.SetAnim(CharacterAnim.Param.GoClear);
                                                char_anim_jumper.SetAnim(CharacterAnim.Param.GoStart);

                                                // StartWait blocks input and physics while the
                                                // course scrolls. Standby is set again 1.71 s later.
                                                state = State.StartWait;

												// カメラ移動
												iTween.MoveTo(camera_main.gameObject, iTween.Hash("x", obj_jumper.transform.localPosition.x+pos_camera_offset_main.x/2, "y", obj_jumper.transform.localPosition.y+pos_camera_offset_main.y, "z", obj_jumper.transform.localPosition.z+pos_camera_offset_main.z, "time", 1f, "easeType", iTween.EaseType.easeInOutQuart));

												// コース巻き戻し
												var _search_ring = GameObject.FindGameObjectsWithTag("Ring");
												// Every object tagged Ring slides to x = −5.1 over 1
												// s.
												foreach ( var _ring in _search_ring ) {
													iTween.MoveTo(_ring, iTween.Hash("x", -5.1f, "time", 1f, "easeType", iTween.EaseType.easeInOutQuart));
												}

												// 足場の移動とJumperを足場へ移動
												float move_offset = hit.transform.localPosition.x - scene_main.CurrentStageData.scaffold_start.pos.x;

                                                // One more course cleared, which is passed to the
                                                // scene when the next course is built.
                                                current_progress++;

												// Both scaffolds are looked up by name before
												// renaming, because the rename changes which object
												// the next landing treats as "Start".
												var go_start = GameObject.Find("Start_scaffold");
												var go_end = GameObject.Find("End_scaffold");
												// move_offset is how far the landed scaffold sits
												// from the start slot. The scene builds the next
												// course from it and returns the new end scaffold.
												var go_new_end = scene_main.UpdateChallengeStageData(move_offset, current_progress);

												current_ring_num = 0;

                                                // The old start gets a name without "Start" or
                                                // "End", so the landing checks ignore it. The landed
                                                // scaffold becomes the new start.
                                                go_start.name = "_Destroy_Wait";
												go_end.name = "Start_scaffold";
                                                // Parenting the jumper to the landed scaffold makes
                                                // it ride along as that scaffold slides into the
                                                // start slot.
                                                obj_jumper.transform.parent = go_end.transform;

                                                // After 1 s, the camera returns to the stage camera
                                                // position while the scaffolds tween for 0.7 s.
                                                WaitAfterExec(1f, () => {
													// カメラ移動
													iTween.MoveTo(camera_main.gameObject, iTween.Hash(
														"x", scene_main.CurrentStageData.pos_3d_camera.x,
														"y", scene_main.CurrentStageData.pos_3d_camera.y,
														"z", scene_main.CurrentStageData.pos_3d_camera.z,
														"time", 0.7f,
														"easeType", iTween.EaseType.easeOutCubic));

													// The old start slides left by twice the offset. The
													// landed scaffold moves to the start x and the new
													// end moves to its stage x.
													iTween.MoveTo(go_start, iTween.Hash("x", go_start.transform.localPosition.x-move_offset*2, "time", 0.7f, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));
													iTween.MoveTo(go_end, iTween.Hash("x", scene_main.CurrentStageData.scaffold_start.pos.x, "time", 0.7f, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));

													iTween.MoveTo(go_new_end, iTween.Hash("x", scene_main.CurrentStageData.scaffold_end.pos.x, "time", 0.7f, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));                                           
                                                    
												});

												// Fires just after the 1 s + 0.7 s tweens: it
												// unparents the jumper and stores the new respawn
												// point.
												WaitAfterExec(1.71f, () => {
													state = State.Standby;
													obj_jumper.transform.parent = scene_main.root_create_3d.transform;
													current_jumper_pos = obj_jumper.transform.localPosition;
												});
											}
										}
											break;
									}
								}
							}
						}

						// 障害物
						if ( hit.transform.gameObject.name.Contains("Obstacle") == true ) {
							// Obstacles count as a landing only when no side cast hits. A landing
							// on one is a failure: gimmicks stop and the run ends 0.75 s later.
							if ( (obj_jumper.transform.localPosition.y <= hit.point.y) && (_right_hit==false) && (_left_hit==false) ) {
								obj_jumper.transform.SetLocalPositionY( hit.point.y );
								jump_move.x = 0f;
								char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
								char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);

								// 着地サウンド
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("landing");

								SingletonMonoBehaviour<GimmickManager>.Instance.Stop();

								WaitAfterExec(0.75f, () => {
									switch ( scene_main.game_mode ) {
										case SceneMain.GameMode.Stage:
											DoGameOver();
											break;
										case SceneMain.GameMode.Challenge:
											ChallengeVideoAdRetry();
											break;
									}

								});

								var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
								_effect_obj.transform.parent = scene_main.root_create_3d.transform;
								_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );

								state = State.Landing;
							}
						}

						// 針
						if ( hit.transform.gameObject.name.Contains("Needle") == true ) {
							// A needle strips all x and y velocity and pushes the jumper along z.
							// At dt = 1/60 the z speed is 14.7 × (1/60) × −10 ≈ −2.45 per second.
							if ( obj_jumper.transform.localPosition.y <= hit.point.y ) {
								char_anim_jumper.SetAnim(CharacterAnim.Param.GoThorn);
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("needle");

								obj_jumper.transform.SetLocalPositionY( hit.point.y );

								jump_move.x = 0f;
								jump_move.y = 0f;
								jump_move.z = DOWN_GRAVITY * TimeManager.DeltaTime * -10f;

								// 着地エフェクト
								var _effect_obj = Instantiate(prefab_ef_thorn);
								_effect_obj.transform.parent = scene_main.root_create_3d.transform;
								_effect_obj.transform.localPosition = hit.point;
								
								state = State.Damage;
							}
						}

						// バネ
						if ( hit.transform.gameObject.name.Contains("Spring") == true ) {
							if ( (obj_jumper.transform.localPosition.y <= hit.point.y) && (_right_hit==false) && (_left_hit==false) ) {
								// An upward-facing spring bounces the jumper: y becomes −0.1 × vy
								// + 7.5 and x grows 5%. For example, vy = −6 gives 8.1.
								if ( hit.transform.up.y > 0f ) {
									jump_move.x *= 1.05f;
									jump_move.y = jump_move.y*-0.1f + 7.5f;
									obj_jumper.transform.SetLocalPositionY(hit.point.y);
									var _go_obj = hit.transform.parent.gameObject.GetComponent<GimmickObject>();
									_go_obj.SetSpring();
									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("spring");

									// バネ着地エフェクト
									var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
									_effect_obj.transform.parent = scene_main.root_create_3d.transform;
									_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );

									// The bounce must not be undone by the side pass in this
									// frame.
									_is_landing = false;
								} else {
									// A spring that is not facing up counts as a failed landing,
									// just like an obstacle.
									obj_jumper.transform.SetLocalPositionY( hit.point.y );
									jump_move.x = 0f;
									char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);
									char_anim_jumper.SetAnim(CharacterAnim.Param.GoLanding);

									SingletonMonoBehaviour<GimmickManager>.Instance.Stop();

									WaitAfterExec(0.75f, () => {
										switch ( scene_main.game_mode ) {
											case SceneMain.GameMode.Stage:
												DoGameOver();
												break;
											case SceneMain.GameMode.Challenge:
												ChallengeVideoAdRetry();
												break;
										}

									});
									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("landing");

									var _effect_obj = Instantiate( Resources.Load("jumpSmokeEffect") ) as GameObject;
									_effect_obj.transform.parent = scene_main.root_create_3d.transform;
									_effect_obj.transform.SetLocalPosition( obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y, obj_jumper.transform.localPosition.z );

									state = State.Landing;
								}
							}
						}

						// 風
						if ( hit.transform.gameObject.name.Contains("Fan") == true ) {
							if ( (obj_jumper.transform.localPosition.y <= hit.point.y) ) {
								obj_jumper.transform.SetLocalPositionY( hit.point.y );
								jump_move.y = 0f;
							}

							// Fans push along their up vector only within 3 units. The strength is
							// 14.7 × (3 − distance) × dt, so at a distance of 1 and dt 0.02 the
							// push is about 0.59.
							float _dis = 3f - hit.distance;
							float _move_power = DOWN_GRAVITY*_dis*TimeManager.DeltaTime;
							Vector3 _move_vec = hit.transform.up*_move_power;
							if ( _dis > 0f ) {
								jump_move.x += _move_vec.x;
								jump_move.y += _move_vec.y;
							}
						}
					}
				}

				// Dropping to y = −2 or below in any branch moves the jumper into Fall.
				if ( obj_jumper.transform.localPosition.y <= -2f ) {
					state = State.Fall;
				}

				// Side, ceiling and floor casts run only while not Landing and not just bounced.
				// Each cast overwrites `hit`, so every block reads its own cast.
				if ( state != State.Landing ) {
					if ( _is_landing == true ) {
						// 横滑判定
						bool right_hit	= IsHitRight();
						bool left_hit	= false;
						bool top_hit	= false;
						// Right is checked first. Left is cast only when right misses, the top
						// only when both miss, and the floor only when all three miss.
						if ( right_hit == true ) {
							if ( hit.transform.gameObject.name.Contains("Needle") == true ) {
								char_anim_jumper.SetAnim(CharacterAnim.Param.GoThorn);
								jump_move.x = 0f;
								jump_move.y = 2f;
								jump_move.z = DOWN_GRAVITY * TimeManager.DeltaTime * -10f;

								// 着地エフェクト
								var _effect_obj = Instantiate(prefab_ef_thorn);
								_effect_obj.transform.parent = scene_main.root_create_3d.transform;
								_effect_obj.transform.localPosition = hit.point;

								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("needle");

								state = State.Damage;
								return;
							}
							// Wind zones and rings are handled by the trigger callbacks, so
							// touching them ends this frame's side checks without any response.
							if ( hit.transform.gameObject.name.Contains("WindZone") == true ) {
								return;
							}
							if ( hit.transform.gameObject.name.Contains("Ring") == true ) {
								return;
							}
							if ( hit.transform.gameObject.name.Contains("Spring") == true ) {
								// A spring facing left throws the jumper back: x becomes −0.1 × vx
								// − 7.5, and y keeps 90% of its value.
								if ( hit.transform.up.x < 0f ) {
									jump_move.x = jump_move.x*-0.1f - 7.5f;
									jump_move.y *= 0.9f;
									var _go_obj = hit.transform.parent.gameObject.GetComponent<GimmickObject>();
									_go_obj.SetSpring();

									right_hit = false;
									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("spring");
									obj_jumper.transform.SetLocalPositionX( hit.point.x-0.3f );

									return;
								}
							}

							// 障害物の何かに接触する
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision");
							// Any other contact pushes the jumper back to 0.3 left of the hit. The
							// bounce itself is applied by the check at the end of this pass.
							obj_jumper.transform.SetLocalPositionX( hit.point.x-0.3f );
						}

						if ( right_hit == false ) {
							left_hit = IsHitLeft();
							if ( left_hit == true ) {
								if ( hit.transform.gameObject.name.Contains("Needle") == true ) {
									char_anim_jumper.SetAnim(CharacterAnim.Param.GoThorn, true);
									jump_move.x = 0f;
									jump_move.y = 2f;
									jump_move.z = DOWN_GRAVITY * TimeManager.DeltaTime * -10f;

									// 着地エフェクト
									var _effect_obj = Instantiate(prefab_ef_thorn);
									_effect_obj.transform.parent = scene_main.root_create_3d.transform;
									_effect_obj.transform.localPosition = hit.point;

									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("needle");

									state = State.Damage;
									return;
								}
								if ( hit.transform.gameObject.name.Contains("WindZone") == true ) {
									return;
								}
								if ( hit.transform.gameObject.name.Contains("Ring") == true ) {
									return;
								}
								if ( hit.transform.gameObject.name.Contains("Spring") == true ) {
									// A spring facing right mirrors the right-side case with +7.5.
									if ( hit.transform.up.x > 0f ) {
										jump_move.x = jump_move.x*-0.1f + 7.5f;
										jump_move.y *= 0.9f;
										var _go_obj = hit.transform.parent.gameObject.GetComponent<GimmickObject>();
										_go_obj.SetSpring();

										left_hit = false;
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("spring");
										// The jumper is pushed out of the wall only when still
										// moving left. Motion to the right is already leaving it.
										if ( jump_move.x > 0f ) {
											left_hit = false;
										} else {
											obj_jumper.transform.SetLocalPositionX( hit.point.x+0.3f );
										}

										return;
									}
								}

								// 障害物の何かに接触する
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision");
								// A contact while moving right does not count as a left hit, so
								// the rebound at the end of the pass is skipped.
								if ( jump_move.x > 0f ) {
									left_hit = false;
								} else {
									obj_jumper.transform.SetLocalPositionX( hit.point.x+0.3f );
								}
							}
						}

						if ( left_hit == false && right_hit == false ) {
							top_hit = IsHitTop();
							if ( top_hit == true ) {
								if ( hit.transform.gameObject.name.Contains("Needle") == true ) {
									char_anim_jumper.SetAnim(CharacterAnim.Param.GoThorn, true);
									jump_move.x = 0f;
									jump_move.y = 2f;
									jump_move.z = DOWN_GRAVITY * TimeManager.DeltaTime * -10f;

									// 着地エフェクト
									var _effect_obj = Instantiate(prefab_ef_thorn);
									_effect_obj.transform.parent = scene_main.root_create_3d.transform;
									_effect_obj.transform.localPosition = hit.point;

									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("needle");

									state = State.Damage;
									return;
								}
								if ( hit.transform.gameObject.name.Contains("WindZone") == true ) {
									return;
								}
								if ( hit.transform.gameObject.name.Contains("Ring") == true ) {
									return;
								}
								if ( hit.transform.gameObject.name.Contains("Spring") == true ) {
									// A downward-facing spring above the jumper sends it down at
									// −0.1 × vy − 7.5 and places it 1.2 below the contact.
									if ( hit.transform.up.y < 0f ) {
										jump_move.x *= 1.05f;
										jump_move.y = jump_move.y*-0.1f - 7.5f;
										obj_jumper.transform.SetLocalPositionY(hit.point.y - 1.2f);
										var _go_obj = hit.transform.parent.gameObject.GetComponent<GimmickObject>();
										_go_obj.SetSpring();
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("spring");

										return;
									}
								}

								// 障害物の何かに接触する
								SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("collision");
								// Hitting a ceiling puts the jumper 1.2 below it, keeps 30% of the
								// horizontal speed and zeroes the vertical speed.
								obj_jumper.transform.SetLocalPositionY(hit.point.y - 1.2f);
								char_anim_jumper.SetAnim(CharacterAnim.Param.GoDirectDown);
								jump_move.x *= 0.3f;
								jump_move.y = 0f;
							}
						}

						// The floor cast here only reacts to needles. It ignores wind zones and
						// rings, and any other floor contact is left to the landing checks.
						if ( left_hit == false && right_hit == false && top_hit == false ) {
							bool _hit_down		= IsHitDown();
							if ( _hit_down == true ) {
								if ( hit.transform.gameObject.name.Contains("Needle") == true ) {
									char_anim_jumper.SetAnim(CharacterAnim.Param.GoThorn, true);
									jump_move.x = 0f;
									jump_move.y = 2f;
									jump_move.z = DOWN_GRAVITY * TimeManager.DeltaTime * -10f;

									// 着地エフェクト
									var _effect_obj = Instantiate(prefab_ef_thorn);
									_effect_obj.transform.parent = scene_main.root_create_3d.transform;
									_effect_obj.transform.localPosition = hit.point;

									SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("needle");

									state = State.Damage;
									return;
								}
								if ( hit.transform.gameObject.name.Contains("WindZone") == true ) {
									return;
								}
								if ( hit.transform.gameObject.name.Contains("Ring") == true ) {
									return;
								}
							}
						}

						// A wall hit reverses and damps the horizontal speed to 10% and adds a
						// small upward hop of 2.
						if ( left_hit == true || right_hit == true ) {
							char_anim_jumper.SetAnim(CharacterAnim.Param.GoDirectDown);
							jump_move.x = -jump_move.x*0.1f;
							jump_move.y = 2f;
						}
					}
				}
			}
				break;
			// Only y is integrated here, so the jumper drops straight down with the horizontal
			// motion frozen.
			case State.Fall: {
				jump_move.y -= DOWN_GRAVITY*TimeManager.DeltaTime;
				jump_move.x += DOWN_GRAVITY/10*TimeManager.DeltaTime/20*SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal;
				jump_move.y += DOWN_GRAVITY/10*TimeManager.DeltaTime/20*SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical;
				obj_jumper.transform.SetLocalPositionY( obj_jumper.transform.localPosition.y + (jump_move.y*TimeManager.DeltaTime) );
				// Fall is entered at y ≤ −2, so this branch normally fires on the next frame.
				if ( obj_jumper.transform.localPosition.y <= -2f ) {
					GameObject _text_ef = null;

					// サウンド
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("fall");

					switch ( char_anim_jumper.CurrentCharacter ) {
						case CharacterAnim.Character.Saito:
							var _se_names = new string[] {"fall_0", "fall_1", "fall_2", "fall_6", "fall_7", "fall_8"};
							// An integer Range(1, 7) returns 1 to 6. That value picks both the
							// text effect suffix "001" to "006" and the sound at index value − 1.
							var _idx = UnityEngine.Random.Range(1, _se_names.Length + 1);
							_text_ef = Instantiate( Resources.Load("textEffect_saitou_drop_"+_idx.ToString("000")) ) as GameObject;
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_se_names[_idx-1]);
							break;
						case CharacterAnim.Character.Takashi:
							// Integer range 1 to 3, used for both the effect suffix and the sound
							// index, as above.
							var _idx_takashi = UnityEngine.Random.Range(1, 4);
							var _se_names_takashi = new string[] {"fall_3", "fall_4", "fall_5"};
							_text_ef = Instantiate( Resources.Load("textEffect_takashi_drop_"+_idx_takashi.ToString("000")) ) as GameObject;
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_se_names_takashi[_idx_takashi-1]);
							break;
					}

					_text_ef.transform.parent = scene_main.root_create_3d.transform;
					_text_ef.transform.SetLocalPositionY(1.05f);
					jump_move.x = 0f;
					// Hides the jumper and sets Result so this branch runs only once. The run ends
					// or the retry is offered 1 s later.
					obj_jumper.SetActive(false);

					state = State.Result;

					WaitAfterExec(1f, () => {
						switch ( scene_main.game_mode ) {
							case SceneMain.GameMode.Stage:
								DoGameOver();
								break;
							case SceneMain.GameMode.Challenge:
								ChallengeVideoAdRetry();
								break;
						}
					});

					SingletonMonoBehaviour<GimmickManager>.Instance.Stop();
				}
			}
				break;
			case State.Landing: { }
				break;
			// Knock-back motion. The horizontal speed keeps 80% per frame, so the decay depends on
			// the frame rate, while gravity depends on dt.
			case State.Damage: {
				// ダメージ吹き飛び
				jump_move.x *= 0.8f;
				jump_move.y -= DOWN_GRAVITY*TimeManager.DeltaTime;
				obj_jumper.transform.SetLocalPositionX( obj_jumper.transform.localPosition.x + (jump_move.x*TimeManager.DeltaTime) );
				obj_jumper.transform.SetLocalPositionY( obj_jumper.transform.localPosition.y + (jump_move.y*TimeManager.DeltaTime) );
				// z moves too, which carries a needle hit off the course plane.
				obj_jumper.transform.SetLocalPositionZ( obj_jumper.transform.localPosition.z + (jump_move.z*TimeManager.DeltaTime) );
				// Below y = −2 the jumper hands over to Fall, which plays the drop effects and
				// ends the run.
				if ( obj_jumper.transform.localPosition.y <= -2f ) {
					state = State.Fall;
					jump_move.x = 0;
				}
			}
				break;
			case State.Result: { }
				break;
		}
	}

	/// <summary>
	/// Sweeps a box from 0.3 left of the jumper and 0.5 up, 0.35 units to the right. The box centre
	/// therefore covers roughly −0.3 to +0.05 around the jumper, and the result is written into
	/// `hit`.
	/// </summary>
	private bool IsHitRight() {
		Vector3 _half_extents = new Vector3(obj_jumper.transform.lossyScale.x*0.3f*0.5f,
											obj_jumper.transform.lossyScale.y*0.3f*0.5f,
											obj_jumper.transform.lossyScale.x*0.3f*0.5f);
		Vector3 p1 = new Vector3(obj_jumper.transform.position.x - 0.3f, obj_jumper.transform.position.y+0.5f, obj_jumper.transform.position.z);
		return Physics.BoxCast(p1, _half_extents, Vector3.right, out hit, obj_jumper.transform.rotation, 0.35f);
	}

	/// <summary>
	/// Mirror of IsHitRight: starts 0.3 to the right and sweeps 0.35 units to the left.
	/// </summary>
	private bool IsHitLeft() {
		Vector3 _half_extents = new Vector3(obj_jumper.transform.lossyScale.x*0.3f*0.5f,
											obj_jumper.transform.lossyScale.y*0.3f*0.5f,
											obj_jumper.transform.lossyScale.x*0.3f*0.5f);
		Vector3 p1 = new Vector3(obj_jumper.transform.position.x + 0.3f, obj_jumper.transform.position.y+0.5f, obj_jumper.transform.position.z);
		return Physics.BoxCast(p1, _half_extents, Vector3.left, out hit, obj_jumper.transform.rotation, 0.35f);
	}

	/// <summary>
	/// Starts 0.5 above the jumper's pivot and sweeps 0.35 units up.
	/// </summary>
	private bool IsHitTop() {
		Vector3 _half_extents = new Vector3(obj_jumper.transform.lossyScale.x*0.3f*0.5f,
											obj_jumper.transform.lossyScale.y*0.3f*0.5f,
											obj_jumper.transform.lossyScale.x*0.3f*0.5f);
		Vector3 p1 = new Vector3(obj_jumper.transform.position.x, obj_jumper.transform.position.y+0.5f, obj_jumper.transform.position.z);
		return Physics.BoxCast(p1, _half_extents, Vector3.up, out hit, obj_jumper.transform.rotation, 0.35f);
	}

	/// <summary>
	/// Starts 0.5 below the pivot and casts downward with a maximum distance of 0.
	/// </summary>
	private bool IsHitDown() {
		Vector3 _half_extents = new Vector3(obj_jumper.transform.lossyScale.x*0.3f*0.5f,
											obj_jumper.transform.lossyScale.y*0.3f*0.5f,
											obj_jumper.transform.lossyScale.x*0.3f*0.5f);
		Vector3 p1 = new Vector3(obj_jumper.transform.position.x, obj_jumper.transform.position.y-0.5f, obj_jumper.transform.position.z);
		return Physics.BoxCast(p1, _half_extents, Vector3.down, out hit, obj_jumper.transform.rotation, 0f);
	}

	/// <summary>
	/// Runs after Update, so the cameras follow the position this frame's physics produced.
	/// </summary>
	private void LateUpdate() {
		switch( state ) {
			case State.Jumping: {
				// カメラ移動
                float _speed_rate = 1f;
                // Background-dependent vertical parallax factor. A later matching check overrides
                // an earlier one, and challenge mode overrides them all with 35.
                if ( scene_main.CurrentStageData.name_back_moedel.Contains("town") ) { _speed_rate = 2f; }
                if ( scene_main.CurrentStageData.name_back_moedel.Contains("jungle") ) { _speed_rate = 3f; }
                if ( scene_main.CurrentStageData.name_back_moedel.Contains("hall") ) { _speed_rate = 3f; }
                if ( scene_main.CurrentStageData.name_back_moedel.Contains("canyon") ) { _speed_rate = 3f; }
                if ( scene_main.CurrentStageData.name_back_moedel.Contains("space") ) { _speed_rate = 3f; }
                if ( scene_main.game_mode == SceneMain.GameMode.Challenge ) { _speed_rate = 35f; }
                // The back camera moves 1/20 of the jumper's horizontal offset, and vertically the
                // offset times the factor divided by 10. For example, with a factor of 2, a rise
                // of 5 moves it 1.
                Vector3 _back_pos = new Vector3(scene_main.CurrentStageData.pos_3d_back_camera.x+((obj_jumper.transform.localPosition.x+pos_camera_offset_main.x)/20) ,
												 scene_main.CurrentStageData.pos_3d_back_camera.y+(((obj_jumper.transform.localPosition.y+pos_camera_offset_main.y)*_speed_rate)/10),
												 scene_main.CurrentStageData.pos_3d_back_camera.z);
				// Each frame the camera moves a 5 × dt fraction of the way to the target, which is
				// about 8% at dt 0.016.
				camera_back.transform.position = Vector3.Lerp(camera_back.transform.position, _back_pos, 5f*TimeManager.DeltaTime);

				// During a pose, the camera snaps to 0.5 above the jumper instead of easing, and
				// keeps its current depth.
				if ( char_anim_jumper.CurrentParam == CharacterAnim.Param.GoPase ||
					 char_anim_jumper.CurrentParam == CharacterAnim.Param.GoDownToPose ||
					 is_pose_waiting ) {
					Vector3 _pose_camera_pos = new Vector3(obj_jumper.transform.localPosition.x,
														   obj_jumper.transform.localPosition.y+0.5f,
														   camera_main.transform.position.z);
					if ( char_anim_jumper.is_sub_char ) {
						_pose_camera_pos = new Vector3(obj_jumper.transform.localPosition.x,
													   obj_jumper.transform.localPosition.y+0.5f,
													   camera_main.transform.position.z);
					}
					camera_main.transform.position = _pose_camera_pos;

					if ( char_anim_jumper.is_sub_char ) {
						// The sub-character turns toward its pose angle at the rate
						// jumper_rot_time sets, and turns back to zero in the follow branch.
						obj_jumper.transform.localRotation = Quaternion.Lerp(obj_jumper.transform.localRotation, Quaternion.Euler(new Vector3(0,char_anim_jumper.GetPoseAngle(),0)), jumper_rot_time);
						char_anim_jumper.SetRot(false);
					}
				} else {
					// Normal follow: a third of the horizontal offset and half of the vertical
					// offset, with the camera kept at least at y = 5.
					float _camera_y = obj_jumper.transform.localPosition.y+(pos_camera_offset_main.y/2);
					Vector3 _main_camera_pos = new Vector3(obj_jumper.transform.localPosition.x + (pos_camera_offset_main.x / 3),
													       _camera_y,
													       obj_jumper.transform.localPosition.z + pos_camera_offset_main.z);

					if ( _main_camera_pos.y < 5f) {
						_main_camera_pos.y = 5f;
					}

					camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, _main_camera_pos, 5f*TimeManager.DeltaTime);
					if ( jump_move.y < -1f ) {
						camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, _main_camera_pos, 5f*TimeManager.DeltaTime);
					}

					if ( char_anim_jumper.is_sub_char ) {
						obj_jumper.transform.localRotation = Quaternion.Lerp(obj_jumper.transform.localRotation, Quaternion.Euler(new Vector3(0,0,0)), jumper_rot_time);
						char_anim_jumper.SetRot(true);
					}
				}

			}
				break;
			case State.Landing: {
				Vector3 _main_camera_pos = new Vector3(obj_jumper.transform.localPosition.x + (pos_camera_offset_main.x / 2),
													   obj_jumper.transform.localPosition.y + (pos_camera_offset_main.y / 2),
													   obj_jumper.transform.localPosition.z + pos_camera_offset_main.z);
				// On the clear animation, the camera frames the jumper 1 unit up and 2 units
				// closer. Landing framing keeps the camera at least at y = 2.7.
				if ( char_anim_jumper.CurrentParam == CharacterAnim.Param.GoClear ) {
					_main_camera_pos = new Vector3(obj_jumper.transform.localPosition.x,
													obj_jumper.transform.localPosition.y + 1.0f,
													obj_jumper.transform.localPosition.z - 2f);
				}

				if ( _main_camera_pos.y < 2.7f) {
					_main_camera_pos.y = 2.7f;
				}
				
				camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, _main_camera_pos, 5f*TimeManager.DeltaTime);
				if ( jump_move.y < -1f ) {
					camera_main.transform.position = Vector3.Lerp(camera_main.transform.position, _main_camera_pos, 5f*TimeManager.DeltaTime);
				}
			}
				break;
		}
	}

	// 放物線計算
	private void CalcJumpParabola () {
		// Builds the arc preview and sets the launch velocity from the current drag. It steps a
		// gravity-only path from the jumper, places up to the allowed number of dots on it, and
		// fades the last four. It runs every frame the drag is held.
		pos_touch_current = Input.mousePosition;

		float _px = ( pos_touch_start.x - pos_touch_current.x ) / Screen.width;
		float _py = ( pos_touch_start.y - pos_touch_current.y ) / Screen.height;
		const float POWER_MAG_X = 0.025f;
		const float POWER_MAG_Y = 0.03f;

		// Ratio of camera depth to the reference depth, so a farther camera allows a larger pull.
		float camera_length = camera_main.transform.localPosition.z / DEF_CAMERA_Z;

		// Each screen fraction counts three times. With a ratio of 1, a pull of 0.2 of the width
		// gives 150 × 0.6 = 90, and the cap of 150 is reached at one third of the screen.
		float _pull_x = TOUCH_X_LENGTH_MAX * camera_length * ( _px * 3 );
		float _pull_y = TOUCH_Y_LENGTH_MAX * camera_length * ( _py * 3 );

		// Only the upper end is capped. Dragging the other way gives negative pull and a weaker
		// launch.
		if ( _pull_x >= TOUCH_X_LENGTH_MAX*camera_length ) { _pull_x = TOUCH_X_LENGTH_MAX*camera_length; }
		if ( _pull_y >= TOUCH_Y_LENGTH_MAX*camera_length ) { _pull_y = TOUCH_Y_LENGTH_MAX*camera_length; }

		pull_len.x = 1.0f + _pull_x*POWER_MAG_X;
		pull_len.y = 1.0f + _pull_y*POWER_MAG_Y;
		
		wind_move.x += SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal*0.005f;
		wind_move.y += SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical*0.005f;

		// Launch velocity. For example, with a horizontal pull of 90 and a vertical pull of 270, x
		// = 1 + 90 × 0.025 = 3.25 and y = 1 + 270 × 0.03 = 9.1.
		jump_move.x = 1.0f + _pull_x*POWER_MAG_X;
		jump_move.y = 1.0f + _pull_y*POWER_MAG_Y;

		// Temporarily parented under root_create_3d so that localPosition is in flight space. The
		// parent is restored at the end.
		var parent = obj_jumper.transform.parent;
		obj_jumper.transform.parent = scene_main.root_create_3d.transform;

		float _point_x = obj_jumper.transform.localPosition.x;
        float _point_y = obj_jumper.transform.localPosition.y;

		float _vel_x = pull_len.x;
        float _vel_y = jump_move.y;

        List<Vector3> pointList = new List<Vector3>();

        // All dots start hidden, and only the dots placed below are turned back on.
        foreach(MeshRenderer _mesh in array_mesh_move) {
	        _mesh.enabled = false;
        }

        // Shifts the whole path by the phase offset so that the dots appear to flow along the arc.
        _point_x += _vel_x * this.point_start;
        _point_y += _vel_y * this.point_start;
        _vel_y -= DOWN_GRAVITY * this.point_start;

        // Steps 0.05 s at a time until the path drops below y = −2. That is the same floor that
        // starts Fall in flight.
        while (true) {
            _point_x += _vel_x * this.point_interval;
            _point_y += _vel_y * this.point_interval;
            _vel_y -= DOWN_GRAVITY * this.point_interval;

            if (_point_y < -2f) {
	            break;
            }
     
     		pointList.Add(new Vector3(_point_x, _point_y));
        }

        // _counter walks the path points and _num counts the dots placed.
        int _counter = 0;
        int _num = 0;
        for(int i=0; i<array_mesh_move.Length; ++i) {
	        if ( _counter > pointList.Count - 1 ) { break; }
	        if ( _num >= SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num ) { break; }
	        // Skips points close to the jumper so the dots do not cover the character.
	        if ( HitCheck.IsHitCheckSphere(obj_jumper.transform.localPosition, pointList[_counter], 0.5f, 0.1f) ) {
		        _counter++; continue;
	        }
	        // Skips points at or below the jumper's height, so only the part of the arc above the
	        // character is shown.
	        if(pointList[_counter].y <= obj_jumper.transform.localPosition.y) {
		        _counter++; continue;
	        }
	        array_mesh_move[_num].enabled = true;
	        array_mesh_move[_num].transform.SetLocalPosition(pointList[_counter].x, pointList[_counter].y, pointList[_counter].z);

	        _counter++;
	        _num++;
        }

        // The last four placed dots fade out as (_num − i) × 0.25. For example, with 10 dots,
        // indices 6 to 9 get alpha 1, 0.75, 0.5 and 0.25.
        for(int i=0; i<_num; ++i) {
        	float _alpha = 1f;
        	if ( i >= SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num ) {
        		_alpha -= i - SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num*0.25f;
        	} else if ( i >= _num-4 ) {
        		_alpha -= 1f- (_num-i)*0.25f;
        	}
	        if ( _alpha < 0f ) { _alpha = 0f; }
	        if ( _alpha > 1f ) { _alpha = 1f; }
	        array_mesh_move[i].material.SetColor("_Color", new Color(1f, 1f, 1f, _alpha));
        }

        // The phase advances by 0.1 × dt and wraps to 0 at 0.05, so the pattern repeats about
        // every half second.
        point_start += 0.1f * TimeManager.DeltaTime;

        if(point_start >= this.point_interval) {
            point_start = 0f;
        }

		obj_jumper.transform.parent = parent;
    }

	/// <summary>
	/// Ring capture. Each ring counts once, rates the pose by distance, adds score, and freezes the
	/// world for 1.5 s while the pose plays.
	/// </summary>
	private void OnTriggerEnter (Collider _collider) {
		if ( _collider.gameObject.name.Contains("Ring") == false ) { return; }
		// A captured ring is renamed to "Ring_Check" right away, so repeated trigger entries and
		// the side casts skip it.
		if ( _collider.gameObject.name.Contains("Ring_Check") == true ) { return; }

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("pose");

		// ポーズ取得判定
		_collider.gameObject.name = "Ring_Check";
		// Measures from two points 0.15 either side of the ring centre to a point 0.6 above the
		// jumper's pivot, and keeps the larger distance.
		float len_left		= GetDistance(_collider.gameObject.transform.localPosition.x-0.15f, _collider.gameObject.transform.localPosition.y, obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y+0.6f);
		float len_right		= GetDistance(_collider.gameObject.transform.localPosition.x+0.15f, _collider.gameObject.transform.localPosition.y, obj_jumper.transform.localPosition.x, obj_jumper.transform.localPosition.y+0.6f);
		float len_max	= len_left > len_right ? len_left : len_right;
		int _rate_num	= Define.RATE_GOOD;
		if ( len_max <= RATE_GREAT_DIS ) {
			_rate_num = Define.RATE_GREAT;
		}
		if ( len_max <= RATE_EXCELLENT_RING_DIS ) {
			_rate_num = Define.RATE_EXCELLENT;
		}
		// Lowers the attempt's rating if this ring rated worse.
		if ( _rate_num < current_stage_rate ) {
			current_stage_rate = _rate_num;
		}

		GameObject _pose_effect = null;
		GameObject _pose_effect_back = null;
		switch ( _rate_num ) {
			case Define.RATE_GOOD: {
				// good
				_pose_effect = Instantiate( prefab_ef_good );
				_pose_effect.transform.parent = root_ui_anchor.transform;
				_pose_effect.transform.localPosition = prefab_ef_good.transform.localPosition;

				_pose_effect_back = Instantiate( prefab_ef_pose_back_blue );
				_pose_effect_back.transform.parent = scene_main.camera_3d.transform;
			} break;
			case Define.RATE_GREAT: {
				// great
				_pose_effect = Instantiate( prefab_ef_great );
				_pose_effect.transform.parent = root_ui_anchor.transform;
				_pose_effect.transform.localPosition = prefab_ef_great.transform.localPosition;

				_pose_effect_back = Instantiate( prefab_ef_pose_back_green );
				_pose_effect_back.transform.parent = scene_main.camera_3d.transform;
			} break;
			case Define.RATE_EXCELLENT: {
				// excellent
				_pose_effect = Instantiate( prefab_ef_excellent );
				_pose_effect.transform.parent = root_ui_anchor.transform;
				_pose_effect.transform.localPosition = prefab_ef_excellent.transform.localPosition;

				_pose_effect_back = Instantiate( prefab_ef_pose_back_orange );
				_pose_effect_back.transform.parent = scene_main.camera_3d.transform;
			} break;
		}

		// スコア加算
		float _ring_score = SCORE_CHALLENGE_BASE * ( 3f - len_max );
		// The float is cut to an integer before dividing by the ring count. For example, a
		// distance of 0.2 gives 700, and with 3 rings that adds 233.
		current_ring_score += (int)_ring_score / scene_main.CurrentRingNum;
		current_ring_num++;

		// ゲット演出
		var _go_obj = _collider.gameObject.GetComponent<GimmickObject>();
		// Starts the ring's release effect on its GimmickObject.
		_go_obj.SetRingRelease();

		// A rising motion switches to GoPase, a falling one to GoDownToPose, and any other motion
		// is left unchanged.
		switch ( char_anim_jumper.CurrentParam ) {
			case CharacterAnim.Param.GoPoseToJump: {
				char_anim_jumper.SetAnim(CharacterAnim.Param.GoPase);
			} break;
			case CharacterAnim.Param.GoJump: {
				char_anim_jumper.SetAnim(CharacterAnim.Param.GoPase);
			} break;
			case CharacterAnim.Param.GoDirectDown: {
				char_anim_jumper.SetAnim(CharacterAnim.Param.GoDownToPose);
			} break;
			case CharacterAnim.Param.GoDown: {
				char_anim_jumper.SetAnim(CharacterAnim.Param.GoDownToPose);
			} break;
			case CharacterAnim.Param.GoDownToPose: { } break;
		}

        // Unlocks the pose the first time it is performed.
        if ( !SingletonMonoBehaviour<GameManager>.Instance.IsPoseUnlock(char_anim_jumper.CurrentPoseIdx) ) {
            SingletonMonoBehaviour<GameManager>.Instance.SetPoseUnlock(char_anim_jumper.CurrentPoseIdx, true);
        }

		// Time scale 0 stops the flight physics, and the gimmicks are paused until the resume
		// callback 1.5 s later.
		TimeManager.TimeScale = 0f;
		SingletonMonoBehaviour<GimmickManager>.Instance.Pause();
		
		camera_main.transform.SetLocalEulerAnglesX(0f);
		// The camera zooms to 1.9 in front of the jumper. LateUpdate holds pose framing until
		// is_pose_waiting clears.
		iTween.MoveTo(camera_main.gameObject, iTween.Hash("x", obj_jumper.transform.localPosition.x, "y", obj_jumper.transform.localPosition.y + 0.5f, "z", obj_jumper.transform.localPosition.z - 1.9f, "time", 0.6f, "easeType", iTween.EaseType.easeOutBack));

		jumper_rot_time = 0f;

		if ( char_anim_jumper.is_sub_char ) {
			// Drives jumper_rot_time from 0 to 1 over 0.6 s through JumperRotChange.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "onupdate", "JumperRotChange", "onupdatetarget", this.gameObject));
		}

		// ポーズごとのボイス再生
		WaitAfterExec(0.3f, () => {
			// The voice arrays are indexed by the pose index minus the pose-count constants, so
			// each character's poses start at 0.
			if ( char_anim_jumper.is_sub_char ) {
				var _name_pose = new string[]{"pose_36","pose_37","pose_38","pose_39"};
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_name_pose[char_anim_jumper.CurrentPoseIdx-Define.POSE_SAITOU_NUM-Define.POSE_TAKASHI_NUM]);
			} else {
				switch ( char_anim_jumper.CurrentCharacter ) {
					case CharacterAnim.Character.Saito: {
						var _name_pose = new string[] {
							"pose_0",
							"pose_1",
							"pose_2",
							"pose_3",
							"pose_4",
							"pose_5",
							"pose_6",
							"pose_7",
							"pose_8",
							"pose_9",
							"pose_10",
							"pose_11",
							"pose_12",
							"pose_13",
							"pose_14",
							"pose_15",
							"pose_16",
							"pose_17",
							"pose_18",
							"pose_19",
							"pose_20",
							"pose_21",
							"pose_22",
							"pose_23"
						};
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_name_pose[char_anim_jumper.CurrentPoseIdx]);
					} break;
					case CharacterAnim.Character.Takashi: {
						var _name_pose = new string[] {
							"pose_24",
							"pose_25",
							"pose_26",
							"pose_27",
							"pose_28",
							"pose_29",
							"pose_30",
							"pose_31",
							"pose_32",
							"pose_33",
							"pose_34",
							"pose_35"
						};
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(_name_pose[char_anim_jumper.CurrentPoseIdx-Define.POSE_SAITOU_NUM]);
					} break;
				}
			}
		});

		// ポーズ名演出
		is_pose_waiting = true;
		// 0.3 s after capture, shows the pose name. One time in five it shows one of four
		// sound-word effects instead.
		WaitAfterExec(0.3f, () => {
			GameObject _pose_name_obj = null;
			if ( UnityEngine.Random.Range(0,5) == 0 ) {
				// 擬音
				_pose_name_obj = Instantiate(Resources.Load("imitaticeSound_"+(UnityEngine.Random.Range(0,4)+1).ToString("000"))) as GameObject;
			} else if ( char_anim_jumper.is_sub_char ) {
				// ペットネーム
				_pose_name_obj = Instantiate(Resources.Load("textEffect_pair_"+(char_anim_jumper.CurrentPoseIdx-Define.POSE_SAITOU_NUM-Define.POSE_TAKASHI_NUM+1).ToString("000"))) as GameObject;
			} else {
				switch ( char_anim_jumper.CurrentCharacter ) {
					case CharacterAnim.Character.Saito: {
						// 斉藤
						_pose_name_obj = Instantiate(Resources.Load("textEffect_saitou_"+(char_anim_jumper.CurrentPoseIdx+1).ToString("000"))) as GameObject;
					} break;
					case CharacterAnim.Character.Takashi: {
						// 荘司
						_pose_name_obj = Instantiate(Resources.Load("textEffect_takashi_"+(char_anim_jumper.CurrentPoseIdx-Define.POSE_SAITOU_NUM+1).ToString("000"))) as GameObject;
					} break;
				}
			}
			_pose_name_obj.transform.parent = scene_main.root_create_3d.transform;

			// Releases the pose camera hold once the name effect exists.
			is_pose_waiting = false;
		});

    	// After 1.5 s, time and gimmicks resume, the camera tilt is restored, and the motion is
    	// picked by the current direction: GoJump when rising, GoDown otherwise.
    	WaitAfterExec(1.5f, () => {
    		TimeManager.TimeScale = 1f;
    		SingletonMonoBehaviour<GimmickManager>.Instance.Resume();
			
			camera_main.transform.rotation = Quaternion.Euler(-3.894f, 0, 0);
			
			char_anim_jumper.SetFace(CharacterAnim.Param.FaceDefault);

			if ( jump_move.y > 0f ) {
	    		char_anim_jumper.SetAnim(CharacterAnim.Param.GoJump);
	    	} else {
	    		char_anim_jumper.SetAnim(CharacterAnim.Param.GoDown);
	    	}

			if ( char_anim_jumper.is_sub_char ) {
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "onupdate", "JumperRotChange", "onupdatetarget", this.gameObject));
			}
	    });
	}

	/// <summary>
	/// Callback from the iTween value tween, named in the tween's "onupdate" hash.
	/// </summary>
	private void JumperRotChange ( float _value ) {
		jumper_rot_time = _value;
	}

	/// <summary>
	/// Each frame inside a wind zone adds 29.4 × dt along the zone's up vector to the velocity,
	/// whatever the state.
	/// </summary>
	private void OnTriggerStay (Collider _collider) {
		// 風の方向調整
		if ( _collider.gameObject.name.Contains("WindZone") == true ) {
			float _wind_power = DOWN_GRAVITY*2f*TimeManager.DeltaTime;
			Vector3 _wind_vec = _collider.transform.up*_wind_power;
			jump_move.x += _wind_vec.x;
			jump_move.y += _wind_vec.y;
		}
	}

	/// <summary>
	/// Straight-line distance between two points in the plane.
	/// </summary>
	protected float GetDistance (float x, float y, float x2, float y2) {
		return Mathf.Sqrt((x2 - x) * (x2 - x) + (y2 - y) * (y2 - y));
	}

	/// <summary>
	/// Angle in degrees measured from +y toward +x, because x is passed first to Atan2. For
	/// example, from (0,0) to (1,1) it gives 45.
	/// </summary>
	public float GetAngle(Vector3 _a, Vector3 _b) {
		float angle = Mathf.Atan2(_b.x - _a.x, _b.y - _a.y);
		return angle * (180 / Mathf.PI);
	}

	/// <summary>
	/// Resets the aiming state, picks a random pose and costume, sizes the preview dots, records
	/// the camera offset, and plays the camera intro. It leaves the state at StartWait, and input
	/// begins only once SetStandby is called.
	/// </summary>
	public void Init () {
		camera_root_tk2d.CameraSettings.rect = tk2dcamera_rect;

		pull_len		= Vector3.zero;
		jump_move		= Vector3.zero;
		wind_move		= Vector3.zero;
		obj_root_parabola.SetActive(false);

		// ポーズに合わせてキャラクターを変える
		char_anim_jumper.SetRandomPoseAnim();
		char_anim_jumper.SetCostume(true);
		char_anim_jumper.SetAnim(CharacterAnim.Param.Wink);

		// Dot scale follows camera depth. At the reference z of −8.11 the scale is exactly 0.25.
		float _dot_scale = ( camera_main.transform.localPosition.z / CAMERA_DEF_Z ) * 0.25f;
		foreach(MeshRenderer _mesh in array_mesh_move) {
			_mesh.transform.SetLocalScale(_dot_scale, _dot_scale, _dot_scale);
		}

		// Captured before the intro offset below, so the offset reflects the resting camera.
		pos_camera_offset_main = camera_main.transform.localPosition - obj_jumper.transform.localPosition;

		// カメラ移動
		iTween.MoveTo(camera_main.gameObject, iTween.Hash("z", camera_main.transform.localPosition.z, "time", 1f, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));
		// The tween's target z is taken before the camera is pushed 1.2 back, so the camera eases
		// from the pushed position to its original depth.
		camera_main.transform.SetLocalPositionZ( camera_main.transform.localPosition.z + 1.2f );

		iTween.MoveTo(camera_back.gameObject, iTween.Hash("z", camera_back.transform.localPosition.z, "time", 2f, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));
		// Same intro for the back camera: it is pushed 1 back and eases home over 2 s.
		camera_back.transform.SetLocalPositionZ( camera_back.transform.localPosition.z + 1f );

		state = State.StartWait;

		// 応援キャラクターチェックなし
		if ( obj_cheer != null ) {
			// The cheer character's collider is disabled so the jumper's casts do not hit it.
			obj_cheer.GetComponent<BoxCollider>().enabled = false;
			obj_cheer.transform.SetLocalEulerAnglesY(125f);
			char_anim_cheer.SetAnim(CharacterAnim.Param.GoStand);
		}
	}

	/// <summary>
	/// Offers a video-ad retry at most once per run, and only when ads are available. Otherwise it
	/// goes straight to game over.
	/// </summary>
	private void ChallengeVideoAdRetry () {
		// The dialog buttons call SetRetry or DoGameOver on this object by method name, which is
		// why those methods are private but still reached.
		if ( AdManager.Instance.IsVideoAdsEffectively() && !is_ad_retry ) {
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("動画を視聴して"+System.Environment.NewLine+"リトライしますか？", new GameObject[]{this.gameObject, this.gameObject}, new string[]{"SetRetry","DoGameOver"}, new string[]{"はい","いいえ"}, -1f, 0f, -1f, -1f, false);
		} else {
			DoGameOver();
		}
	}

	private void SetRetry () {
		// Everything below runs in the ad callback: the attempt's counters and rings reset, and
		// the jumper returns to current_jumper_pos in Standby.
		AdManager.Instance.PlayVideoAd(() => {
			is_ad_retry = true;
			current_ring_num = 0;
			current_ring_score = 0;
			current_stage_rate = Define.RATE_EXCELLENT;
			scene_main.RefreshRing();

			// カメラ移動
			iTween.MoveTo(camera_main.gameObject, iTween.Hash(
							"x", scene_main.CurrentStageData.pos_3d_camera.x,
							"y", scene_main.CurrentStageData.pos_3d_camera.y,
							"z", scene_main.CurrentStageData.pos_3d_camera.z,
							"time", 0.5f,
							"easeType", iTween.EaseType.easeOutCubic));

			char_anim_jumper.SetAnim(CharacterAnim.Param.GoClear);
            char_anim_jumper.SetAnim(CharacterAnim.Param.GoStart);

            // The jumper may have been hidden by a fall, so it is placed and then reactivated.
            obj_jumper.transform.localPosition = current_jumper_pos;
			obj_jumper.SetActive(true);
			state = State.Standby;
		});
	}

	/// <summary>
	/// Sets Result so that Update stops handling input and physics once the scene's game over
	/// begins.
	/// </summary>
	private void DoGameOver () {
		scene_main.DoGameOver();
		state = State.Result;
	}

	/// <summary>
	/// Must be called before the jumper can land on an End object, because the landing code reads
	/// both values.
	/// </summary>
	public void SetEndScaffoldPos ( GameObject _obj, BoxCollider _col ) {
		obj_end_scaffold	= _obj;
		col_end_scaffold	= _col;
	}

    /// <summary>
    /// Starts a fresh run: it clears the challenge progress and the used retry, enables input, and
    /// records the respawn point.
    /// </summary>
    public void SetStandby () {
    	current_progress	= 0;
        is_ad_retry			= false;
        state = State.Standby;
		current_jumper_pos = obj_jumper.transform.localPosition;
    }

	/// <summary>
	/// Saves the tk2d camera rect before anything changes it, so Init can restore it.
	/// </summary>
	void Awake () {
		tk2dcamera_rect = camera_root_tk2d.CameraSettings.rect;
	}

	/// <summary>
	/// Editor drawing of the cast volumes, shown when isEnable is set. It also writes the shared
	/// `hit`.
	/// </summary>
	void OnDrawGizmos () {
		if ( isEnable == false ) {
			return;
		}
		// 着地判定
		float _box_width = obj_jumper.transform.lossyScale.x*0.3f*0.5f;
		Vector3 _origin = new Vector3(obj_jumper.transform.position.x,
									   obj_jumper.transform.position.y + 1f,
									   obj_jumper.transform.position.z);
		// Draws the landing cast, either up to the surface it reaches or as a 100-unit ray when
		// nothing is below.
		if ( Physics.BoxCast(_origin, Vector3.one*_box_width, Vector3.down, out hit, obj_jumper.transform.rotation) ) {
			Gizmos.DrawRay(_origin, Vector3.down * hit.distance);
			Gizmos.DrawWireCube(_origin + Vector3.down * hit.distance, Vector3.one*_box_width*2);
		} else {
			Gizmos.DrawRay(_origin, Vector3.down * 100f);
		}

		// 天井判定
		_origin = new Vector3(obj_jumper.transform.position.x,
										   obj_jumper.transform.position.y + 0.3f,
										   obj_jumper.transform.position.z);
		// Draws a ceiling cast from 0.3 above the pivot with a length of 0.65.
		if ( Physics.BoxCast(_origin, Vector3.one*_box_width, Vector3.up, out hit, obj_jumper.transform.rotation, 0.65f) ) {
			Gizmos.DrawRay(_origin, Vector3.up * hit.distance);
			Gizmos.DrawWireCube(_origin + Vector3.up * hit.distance, Vector3.one*_box_width*2);
		} else {
			Gizmos.DrawRay(_origin, Vector3.up * 0.65f);
		}

		// 横滑判定
		Vector3 p1 = new Vector3(obj_jumper.transform.position.x - 0.3f, obj_jumper.transform.position.y+0.6f, obj_jumper.transform.position.z);
		// Draws side sweeps from 0.6 above the pivot, which is higher than the 0.5 used by
		// IsHitRight.
		Vector3 _half_extents_right = new Vector3(_box_width, obj_jumper.transform.lossyScale.y*0.4f*0.5f, _box_width);
		bool right_hit = Physics.BoxCast(p1, _half_extents_right, Vector3.right, out hit, obj_jumper.transform.rotation, 0.35f);
		if ( right_hit == true ) {
			Gizmos.DrawRay(p1, Vector3.right * hit.distance);
			Gizmos.DrawWireCube(p1 + Vector3.right * hit.distance, _half_extents_right*2);
		} else {
			Gizmos.DrawRay(p1, Vector3.right * 0.35f);
		}
		p1 = new Vector3(obj_jumper.transform.position.x + 0.3f, obj_jumper.transform.position.y+0.6f, obj_jumper.transform.position.z);
		// The left sweep shown here uses a cube of half-size _box_width and a length of 0.4.
		bool left_hit = Physics.BoxCast(p1, new Vector3(_box_width, _box_width, _box_width), Vector3.left, out hit, obj_jumper.transform.rotation, 0.4f);
		if ( left_hit == true ) {
			Gizmos.DrawRay(p1, Vector3.left * hit.distance);
			Gizmos.DrawWireCube(p1 + Vector3.left * hit.distance, Vector3.one*_box_width*2);
		} else {
			Gizmos.DrawRay(p1, Vector3.left * 0.4f);
		}
	}
}
