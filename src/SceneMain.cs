/*
 * Builds and runs one play session of a ring-jumping game in either Stage or Challenge mode. Start
 * reads the selected mode and stage from GameManager, resets GimmickManager, zeroes the score and
 * calls CreateStage. CreateStage loads a StageDataObject, shows the wind readout, builds the
 * backdrop, and places the scaffolds, characters, rings and gimmicks under root_create_3d. Each
 * placed piece is registered with GimmickManager. In Challenge mode, UpdateChallengeStageData
 * later swaps in a new layout, and Update cycles the time-of-day colours. DoClear, DoGameOver,
 * SendScore and DoResultChallenge close the session and open the matching result screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneMain : MonoBehaviourExtension
{
  public enum GameMode
  {
    Stage,
    Challenge,
  }
  public enum StageType
  {
    Town,
    Jungle,
    Hall,
    Canyon,
    Space,
  }
  public enum TimeZone
  {
    Morning,
    Evening,
    Night,
    _Max,
  }
  public enum PlayerType { Kimotetzu, Fukatsu, Bajjo, Nizisisei, KochokochoKimoiyo, Koupenheima }

  /// <summary>
  /// Set in Start from GameManager.selectGameMode, so CreateStage and Update depend on Start having
  /// run first.
  /// </summary>
  public GameMode game_mode;
  private int current_score;
  /// <summary>
  /// Setting the score also refreshes text_score, so text_score must be assigned before the first
  /// set, which Start does with CurrentScore = 0. Values of 999999 and above are stored as 999999;
  /// for example, 1234567 becomes 999999. The text is the same number in full-width digits.
  /// </summary>
  public int CurrentScore
  {
    get { return current_score; }
    set
    {
      current_score = value;
      if (current_score >= 999999)
      {
        current_score = 999999;
      }
      text_score.text = ToFullWidthDigit(current_score.ToString());
    }
  }

  private int current_ring_num;
  /// <summary>
  /// Holds the ring count of the current layout. It is read-only from outside and is reset to
  /// list_ring.Count whenever rings are spawned.
  /// </summary>
  public int CurrentRingNum
  {
    get { return current_ring_num; }
  }

  private StageDataObject current_stage_data;
  public StageDataObject CurrentStageData
  {
    get { return current_stage_data; }
  }

  public Camera camera_3d;
  public Camera camera_3d_back;

  /// <summary>
  /// Suffix such as "town_" or "space_", chosen in CreateStage from the backdrop model's name. It
  /// feeds the scaffold prefab prefix and the ring-variant choice.
  /// </summary>
  private string str_stage;
  /// <summary>
  /// Prefix "base_scaffold_" plus str_stage; the scaffold size number is appended when a prefab is
  /// loaded.
  /// </summary>
  private string str_prefab_scaffold;

  /// <summary>
  /// Used as the exclusive upper bound of Random.Range, so challenge layouts ChallengeData0 to
  /// ChallengeData5 are drawn before progress 7, and ChallengeData0 to ChallengeData7 from then on.
  /// </summary>
  private readonly int MAX_CHALLENGE_STAGE_DATA = 6;
  private readonly int MAX_CHALLENGE_STAGE_DATA_DIF = 8;

  public Material mat_space;
  public GameObject root_create_3d;
  public GameObject root_create_3d_back;

  public GameObject obj_result_gameover;
  public LayoutPause layout_pause;
  public GameObject obj_root_tutorial;
  public GameObject obj_tutorial_arrow;
  public NameInputDialog dialog_name;
  public ResultClear result_clear;
  public ResultChallenge result_challenge;

  public GameObject obj_score_root;
  public tk2dSprite[] array_sp_num;

  public GameObject obj_sky_quad;
  public MeshRenderer mesh_sky;

  private GameObject obj_map;
  private MeshRenderer mesh_map;

  #region colors
  private readonly Color color_morning_main = new Color32(29, 88, 204, 255);
  private readonly Color color_morning_sub = new Color32(255, 255, 255, 255);

  private readonly Color color_evening_main = new Color32(167, 72, 11, 255);
  private readonly Color color_evening_sub = new Color32(255, 255, 255, 255);

  private readonly Color color_night_main = new Color32(5, 84, 238, 255);
  private readonly Color color_night_sub = new Color32(69, 60, 60, 255);

  private readonly Color color_morning_model = new Color32(150, 150, 150, 255);
  private readonly Color color_evening_model = new Color32(201, 152, 90, 255);
  private readonly Color color_night_model = new Color32(55, 61, 113, 255);

  private readonly Color color_morning_fog = new Color32(200, 214, 216, 255);
  private readonly Color color_evening_fog = new Color32(208, 147, 69, 255);
  private readonly Color color_night_fog = new Color32(57, 69, 126, 255);
  #endregion

  /// <summary>
  /// Base number of seconds per time-zone step in Challenge mode. It is multiplied by time_rate for
  /// the current zone.
  /// </summary>
  private readonly float time_wait = 10f;
  /// <summary>
  /// Indexed by TimeZone. With time_wait 10, Morning lasts 40 s, Evening 10 s and Night 50 s before
  /// Update advances to the next zone.
  /// </summary>
  private readonly float[] time_rate = { 4f, 1f, 5f, };
  private StageType type_stage;
  private TimeZone current_time_zone;
  /// <summary>
  /// Seconds spent in the current time zone. Update resets it to 0 when the zone advances.
  /// </summary>
  private float time_zone_cnt;

  /// <summary>
  /// Blend factor from 0 to 1 between the prev_ and current_ colour pairs. It starts at 1, so no
  /// blending happens until Update sets it to 0 at a zone change.
  /// </summary>
  private float time_change_color = 1f;
  private Color current_sky_main_color = Color.white;
  private Color prev_sky_main_color = Color.white;
  private Color current_sky_sub_color = Color.white;
  private Color prev_sky_sub_color = Color.white;
  private Color current_model_color = Color.white;
  private Color prev_model_color = Color.white;
  private Color current_fog_color = Color.white;
  private Color prev_fog_color = Color.white;

  #region Wind
  public GameObject obj_wind_caption;
  public GameObject obj_root_wind_horizontal;
  public GameObject obj_root_wind_vertical;
  public GameObject obj_wind_arrow_horizontal;
  public GameObject obj_wind_arrow_vertical;
  public tk2dSprite[] array_sp_wind_num_horizontal;
  public tk2dSprite[] array_sp_wind_num_vertical;
  public GameObject obj_wind_effect;
  public ParticleSystem ps_wind_leaf;
  public ParticleSystem ps_wind_grandcanyon_leaf;
  public ParticleSystem ps_wind_engei_paper;
  public ParticleSystem ps_wind_space_star;

  private readonly float DEF_WIND_POS;
  #endregion

  #region Score UI
  public GameObject layout_score;
  public TextMesh text_stage_info;
  public TextMesh text_score;
  #endregion

  public GameObject obj_char_main;
  public GameObject obj_char_cheer;
  public GameObject obj_ef_start;
  public GameObject obj_pause_button;
  public GameObject obj_help_button;

  public CharacterManager char_manager;

  /// <summary>
  /// Freezes game time while help is shown. The help dialog gets one callback for each way it can
  /// close, and both restore normal time.
  /// </summary>
  public void OnClickHelp()
  {
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    Time.timeScale = 0f;
    SingletonCustom<HelpManager>.Instance.ShowHelp(()=>{
      Time.timeScale = 1f;
    }, () =>
      {
        Time.timeScale = 1f;
      });
  }

  /// <summary>
  /// Pauses by setting timeScale to 0. Unpausing happens elsewhere, including the back-key path in
  /// Update, which sets it back to 1.
  /// </summary>
  public void OnClickPauseButton()
  {
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter", 0);
    Time.timeScale = 0;
    layout_pause.Open(game_mode);
    layout_pause.gameObject.SetActive(true);
  }

  /// <summary>
  /// Destroys every ring child of root_create_3d and unregisters it from GimmickManager. It then
  /// respawns the rings of current_stage_data with a newly drawn ring style. Children without a
  /// GimmickObject are skipped.
  /// </summary>
  public void RefreshRing()
  {
    foreach (Transform item in root_create_3d.transform)
    {
      var go_gimmick = item.gameObject.GetComponent<Gimmick.GimmickObject>();
      if (go_gimmick == null)
      {
        continue;
      }

      if (go_gimmick.type == Gimmick.Type.Ring)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.Remove(go_gimmick);
        Destroy(item.gameObject);
      }
    }

    // Resets the remaining-ring count to the full ring list of the layout.
    current_ring_num = current_stage_data.list_ring.Count;

    string str_ring = string.Empty;
    // Space stages leave out the "fire" ring style, while other stages draw from all five styles.
    // The result is a resource-name prefix such as "Ring_heart_".
    switch (str_stage)
    {
      case "space_":
        string[] no_fire = { "star", "rainbow", "heart", "crystal", };
        str_ring = "Ring_" + no_fire[Random.Range(0, no_fire.Length)] + "_";
        break;
      default:
        string[] all = { "star", "rainbow", "heart", "fire", "crystal", };
        str_ring = "Ring_" + all[Random.Range(0, all.Length)] + "_";
        break;
    }

    // If any ring in the layout moves, the whole set uses a star or heart style instead. The loop
    // stops at the first moving ring.
    for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
    {
      StageDataObject.tag_RingData data = current_stage_data.list_ring[i];
      if (data.move_type != Gimmick.MoveType.None)
      {
        string[] moving_types = { "star", "heart" };
        str_ring = "Ring_" + moving_types[Random.Range(0, moving_types.Length)] + "_";
        break;
      }
    }

    for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
    {
      // The prefab name is the style prefix plus the numeric ring size, so style "star" with size
      // 2 loads "Ring_star_2". Unlike CreateStage, this path does not copy gimmick_type onto the
      // spawned ring.
      GameObject obj = Instantiate(Resources.Load(str_ring + (int)current_stage_data.list_ring[i].size)) as GameObject;
      obj.transform.parent = root_create_3d.transform;
      obj.transform.SetLocalPosition(current_stage_data.list_ring[i].pos.x, current_stage_data.list_ring[i].pos.y, current_stage_data.list_ring[i].pos.z);
      obj.transform.localRotation = current_stage_data.list_ring[i].rot;
      var go = obj.GetComponent<Gimmick.GimmickObject>();
      go.type_move = current_stage_data.list_ring[i].move_type;
      go.move_distance = current_stage_data.list_ring[i].move_distance;
      go.move_time = current_stage_data.list_ring[i].move_time;
      SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);
    }
  }


  /// <summary>
  /// Challenge-mode step that clears passed pieces, loads a random layout and randomises wind and
  /// the arc quad count by progress. It refreshes the wind readout, spawns the next end scaffold
  /// shifted by twice _move_offset, and spawns that layout's gimmicks. Rings are added 1.65 s
  /// later. It returns the new end scaffold, which is also handed to char_manager.
  /// </summary>
  public GameObject UpdateChallengeStageData(float _move_offset, int _current_progress)
  {
    foreach (Transform item in root_create_3d.transform)
    {
      var go_gimmick = item.gameObject.GetComponent<Gimmick.GimmickObject>();
      if (go_gimmick == null)
      {
        continue;
      }
      // Only pieces whose names mark them for removal, or ring-check objects, are culled, and only
      // once they sit at local x of -5 or less. Other children stay.
      if (item.gameObject.name.Contains("_Destroy_Wait") || item.gameObject.name.Contains("Ring_Check"))
      {
        if (item.localPosition.x <= -5f)
        {
          SingletonMonoBehaviour<GimmickManager>.Instance.Remove(go_gimmick);
          Destroy(item.gameObject);
          continue;
        }
      }
    }

    // From progress 7 onward the two extra layouts, ChallengeData6 and ChallengeData7, join the
    // draw.
    int rand = Random.Range(0, MAX_CHALLENGE_STAGE_DATA);
    if (_current_progress >= 7)
    {
      rand = Random.Range(0, MAX_CHALLENGE_STAGE_DATA_DIF);
    }
    current_stage_data = Resources.Load("ChallengeData" + rand) as StageDataObject;
    // The layout's own wind and arc settings are used first. Below progress 5 no branch below
    // replaces them.
    SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = current_stage_data.parabola_quad_num;
    SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = current_stage_data.wind_horizontal;
    SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = current_stage_data.wind_vertical;

    // Each band picks a sign with a coin flip and then a magnitude range that grows with progress,
    // while the parabola quad count shrinks. For progress 20 to 29 with a positive flip,
    // horizontal wind comes from Random.Range(3, 30), so 3 to 29, and the quad count from
    // Random.Range(10, 20), so 10 to 19.
    if (_current_progress >= 5 && _current_progress < 10)
    {
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(0, +5);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(0, -5);
      }
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(0, +5);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(0, -5);
      }

      SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = Random.Range(20, 30);
    }
    else if (_current_progress >= 10 && _current_progress < 20)
    {
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(0, +15);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(0, -15);
      }
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(0, +15);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(0, -15);
      }

      SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = Random.Range(15, 25);
    }
    else if (_current_progress >= 20 && _current_progress < 30)
    {
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(3, 30);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(-3, -30);
      }

      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(3, 30);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(-3, -30);
      }

      SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = Random.Range(10, 20);
    }
    else if (_current_progress >= 30)
    {
      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(7, 30);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = Random.Range(-7, -30);
      }

      if (Random.Range(0, 2) == 0)
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(7, 30);
      }
      else
      {
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = Random.Range(-7, -30);
      }
      SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = Random.Range(8, 15);
    }

    // Particle speed grows with total wind. For horizontal 10 and vertical -6 it is 4 + (10 + 6) /
    // 2 = 12.
    float wind_power = 4f + (Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal) + Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical)) / 2.0f;

    obj_root_wind_horizontal.SetActive(false);
    obj_root_wind_vertical.SetActive(false);
    // X offset for the vertical readout: 150 for the horizontal block plus 50 for each extra
    // horizontal digit, so it sits right after the horizontal number.
    float def_move_offset = 0f;
    if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal != 0f)
    {
      def_move_offset += 150f;

      obj_root_wind_horizontal.transform.SetLocalPositionX(DEF_WIND_POS);
      // The arrow points right (0°) for positive horizontal wind and left (180°) otherwise.
      obj_wind_arrow_horizontal.transform.SetLocalEulerAnglesZ((SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal > 0) ? 0 : 180);
      obj_root_wind_horizontal.SetActive(true);

      // Digit count of the magnitude sets how many sprite slots are used. All slots are hidden
      // first so that leftovers from a longer earlier value disappear.
      int width = Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal).ToString().Length;
      for (int i = 0; i < array_sp_wind_num_horizontal.Length; ++i)
      {
        array_sp_wind_num_horizontal[i].gameObject.SetActive(false);
      }
      int _num = (int)Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal);
      // Writes digits from the last slot backwards, least significant first. For 23: slot 1 gets
      // "3", _num becomes 2 and the offset grows by 50; slot 0 gets "2" and the loop stops. The
      // offset ends at 150 + 50 = 200.
      for (int i = width - 1; i >= 0; --i)
      {
        array_sp_wind_num_horizontal[i].gameObject.SetActive(true);
        array_sp_wind_num_horizontal[i].SetSprite((_num % 10).ToString());
        if (_num < 10)
        {
          break;
        }
        else
        {
          _num = (_num / 10);
        }

        def_move_offset += 50f;
      }
    }

    if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical != 0f)
    {
      obj_root_wind_vertical.transform.SetLocalPositionX(DEF_WIND_POS + def_move_offset);
      // The arrow points up (90°) for positive vertical wind and down (270°) otherwise.
      obj_wind_arrow_vertical.transform.SetLocalEulerAnglesZ((SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical > 0) ? 90 : 270);
      obj_root_wind_vertical.SetActive(true);

      int width = Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical).ToString().Length;
      for (int i = 0; i < array_sp_wind_num_vertical.Length; ++i)
      {
        array_sp_wind_num_vertical[i].gameObject.SetActive(false);
      }
      int _num = (int)Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical);
      for (int i = width - 1; i >= 0; --i)
      {
        array_sp_wind_num_vertical[i].gameObject.SetActive(true);
        array_sp_wind_num_vertical[i].SetSprite((_num % 10).ToString());
        if (_num < 10)
        {
          break;
        }
        else
        {
          _num = (_num / 10);
        }

      }
    }
    // The caption is shown only when at least one wind axis is non-zero. The wind effect follows
    // the caption.
    obj_wind_caption.SetActive(obj_root_wind_horizontal.activeSelf || obj_root_wind_vertical.activeSelf);
    if (obj_wind_caption.activeSelf)
    {
      obj_wind_effect.SetActive(true);
      if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal != 0)
      {
        // The effect is nudged to x = 1 for rightward wind or x = -1 for leftward wind. With zero
        // horizontal wind it keeps its last x.
        obj_wind_effect.transform.SetLocalPositionX((SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal >= 0) ? 1 : -1);
      }
      // GetAngle yields the wind direction in degrees, and 270 is added. Pure rightward wind (5,
      // 0) gives 270, and pure upward wind (0, 5) gives 360.
      obj_wind_effect.transform.SetLocalEulerAnglesZ(270 + GetAngle(Vector3.zero, new Vector3(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal,
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical, 0)));
    }
    else
    {
      obj_wind_effect.SetActive(false);
    }

    // Activates the particle system that matches the scaffold prefix and sets its speed. These
    // checks are independent ifs, so a prefix matching several words would activate several
    // systems.
    if (str_prefab_scaffold.Contains("town"))
    {
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;
    }
    if (str_prefab_scaffold.Contains("jungle"))
    {
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;
    }
    if (str_prefab_scaffold.Contains("hall"))
    {
      ps_wind_engei_paper.gameObject.SetActive(true);
      ps_wind_engei_paper.startSpeed = wind_power;
    }
    if (str_prefab_scaffold.Contains("canyon"))
    {
      ps_wind_grandcanyon_leaf.gameObject.SetActive(true);
      ps_wind_grandcanyon_leaf.startSpeed = wind_power;
    }
    if (str_prefab_scaffold.Contains("space"))
    {
      ps_wind_space_star.gameObject.SetActive(true);
      ps_wind_space_star.startSpeed = wind_power;
    }
    if (str_prefab_scaffold.Contains("school"))
    {
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;
    }

    {
      GameObject obj_end = Instantiate(Resources.Load(str_prefab_scaffold + (int)current_stage_data.scaffold_end.size)) as GameObject;
      obj_end.name = "End_scaffold";
      obj_end.transform.parent = root_create_3d.transform;
      // The layout's end x is shifted by twice _move_offset so the new scaffold lands further
      // along than the one the player is on. Named "End_scaffold" like the one built in
      // CreateStage.
      obj_end.transform.SetLocalPosition(current_stage_data.scaffold_end.pos.x + _move_offset * 2, current_stage_data.scaffold_end.pos.y, current_stage_data.scaffold_end.pos.z);
      var bc_end = obj_end.GetComponent<BoxCollider>();
      {
        var go = obj_end.GetComponent<Gimmick.GimmickObject>();
        go.type = current_stage_data.scaffold_end.gimmick_type;
        go.type_move = current_stage_data.scaffold_end.move_type;
        go.move_distance = current_stage_data.scaffold_end.move_distance;
        go.move_time = current_stage_data.scaffold_end.move_time;
        // On Space stages, scaffolds also get a sine movement on top of their layout movement.
        if (type_stage == StageType.Space)
        {
          go.SetSinMove();
        }
        SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);
      }

      // The count is reset now, even though the rings themselves appear only after the 1.65 s
      // delay below.
      current_ring_num = current_stage_data.list_ring.Count;
      // Ring spawning is deferred by 1.65 s and repeats the RefreshRing logic without destroying
      // anything first. It reads current_stage_data when it runs, not when it is scheduled.
      WaitAfterExec(1.65f, () =>
        {
          string str_ring = string.Empty;
          switch (str_stage)
          {
            case "space_":
              string[] no_fire = { "star", "rainbow", "heart", "crystal", };
              str_ring = "Ring_" + no_fire[Random.Range(0, no_fire.Length)] + "_";
              break;
            default:
              string[] all = { "star", "rainbow", "heart", "fire", "crystal", };
              str_ring = "Ring_" + all[Random.Range(0, all.Length)] + "_";
              break;
          }

          for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
          {
            StageDataObject.tag_RingData data = current_stage_data.list_ring[i];
            if (data.move_type != Gimmick.MoveType.None)
            {
              string[] moving_types = { "star", "heart" };
              str_ring = "Ring_" + moving_types[Random.Range(0, moving_types.Length)] + "_";
              break;
            }
          }

          for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
          {
            GameObject obj = Instantiate(Resources.Load(str_ring + (int)current_stage_data.list_ring[i].size)) as GameObject;
            obj.transform.parent = root_create_3d.transform;
            obj.transform.SetLocalPosition(current_stage_data.list_ring[i].pos.x, current_stage_data.list_ring[i].pos.y, current_stage_data.list_ring[i].pos.z);
            obj.transform.localRotation = current_stage_data.list_ring[i].rot;
            var go = obj.GetComponent<Gimmick.GimmickObject>();
            go.type_move = current_stage_data.list_ring[i].move_type;
            go.move_distance = current_stage_data.list_ring[i].move_distance;
            go.move_time = current_stage_data.list_ring[i].move_time;
            SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);
          }
        });

      for (int j = 0; j < current_stage_data.list_gimmick.Count; ++j)
      {
        GameObject obj_gimmick = null;
        // Maps each gimmick type to its prefab name. Only Needle, Spring, Obstacle and Fan have a
        // case here.
        switch (current_stage_data.list_gimmick[j].gimmick_type)
        {
          case Gimmick.Type.Needle:
            obj_gimmick = Instantiate(Resources.Load("GimmickNeedle")) as GameObject;
            break;
          case Gimmick.Type.Spring:
            obj_gimmick = Instantiate(Resources.Load("GimmickSpring")) as GameObject;
            break;
          case Gimmick.Type.Obstacle:
            obj_gimmick = Instantiate(Resources.Load("GimmickObstacle")) as GameObject;
            break;
          case Gimmick.Type.Fan:
            obj_gimmick = Instantiate(Resources.Load("GimmickFan")) as GameObject;
            break;
        }

        obj_gimmick.transform.parent = root_create_3d.transform;
        obj_gimmick.transform.SetLocalPosition(current_stage_data.list_gimmick[j].pos.x, current_stage_data.list_gimmick[j].pos.y, current_stage_data.list_gimmick[j].pos.z);
        obj_gimmick.transform.localRotation = current_stage_data.list_gimmick[j].rot;
        var go = obj_gimmick.GetComponent<Gimmick.GimmickObject>();
        go.type = current_stage_data.list_gimmick[j].gimmick_type;
        go.type_move = current_stage_data.list_gimmick[j].move_type;
        go.move_distance = current_stage_data.list_gimmick[j].move_distance;
        go.move_time = current_stage_data.list_gimmick[j].move_time;
        SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);

      }

      // The character manager needs the new landing target and its collider bounds.
      char_manager.SetEndScaffoldPos(obj_end, bc_end);
      return obj_end;
    }
  }

  /// <summary>
  /// Weighted random pick that returns the chosen index as a float. It draws a point in [0, total]
  /// and subtracts each weight until the point falls inside one. For {60, 30, 10} and Random.value
  /// 0.75, the point is 75; 75 is not below 60, so it becomes 15, which is below 30, so the result
  /// is 1. The final return covers a point equal to total, since Random.value can be 1.
  /// </summary>
  private float Choose(float[] probs)
  {
    float total = 0;
    foreach (float elem in probs)
    {
      total += elem;
    }
    float randomPoint = Random.value * total;
    for (int i = 0; i < probs.Length; ++i)
    {
      if (randomPoint < probs[i])
      {
        return i;
      }
      randomPoint -= probs[i];
    }
    return probs.Length - 1;
  }

  /// <summary>
  /// Builds the whole scene for stage index _stage_idx, or for the first challenge layout in
  /// Challenge mode. It picks the characters, plays the BGM, loads data, clears old objects, sets
  /// cameras, wind UI and backdrop, and spawns scaffolds, characters, rings and gimmicks. It ends
  /// with a timed start sequence.
  /// </summary>
  public void CreateStage(int _stage_idx)
  {
    bool is_takashi = false;
    bool is_pair = false;

    // Chance of the character setup: 60% for the default single jumper, 30% for the alternate
    // single jumper, and 10% for a pair. A pair uses the alternate jumper 35% of the time. Overall
    // that is 60%, 30%, 6.5% and 3.5%.
    float[] probs = { 60, 30, 10 };
    float[] pair_probs = { 65, 35 };


    int chosenIndex = (int)Choose(probs);
    switch (chosenIndex)
    {
      case 0:
        //do nothing special
        break;
      case 1:
        is_takashi = true;
        break;
      case 2:
        is_pair = true;
        //set appropriate boolean
        int pair_index = (int)Choose(pair_probs);
        if (pair_index == 1)
          is_takashi = true;
        break;
    }



    // Twelve stage indices per stage type: index 0 to 11 is Town, and index 25 gives 25 / 12 = 2,
    // which is Hall.
    type_stage = (StageType)(_stage_idx / 12);
    switch (game_mode)
    {
      case GameMode.Stage:
        switch (type_stage)
        {
          case StageType.Town:
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame1", 0.9f, 0.0f);
            break;
          case StageType.Jungle:
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame2", 0.9f, 0.0f);
            break;
          case StageType.Hall:
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame3", 0.9f, 0.0f);
            break;
          case StageType.Canyon:
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame4", 0.9f, 0.0f);
            break;
          case StageType.Space:
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame5", 0.9f, 0.0f);
            break;
        }

        // Stage mode loads "StageData" plus the index. Challenge mode always starts from
        // ChallengeData0 with the first BGM track.
        current_stage_data = Resources.Load("StageData" + _stage_idx) as StageDataObject;
        break;
      case GameMode.Challenge:
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("MainGame1", 0.9f, 0.0f);
        current_stage_data = Resources.Load("ChallengeData0") as StageDataObject;
        break;
    }

    // Unity defers Destroy until the end of the frame, so iterating over the children while
    // destroying them does not disturb the loop.
    foreach (Transform item in root_create_3d.transform)
    {
      Destroy(item.gameObject);
    }
    foreach (Transform item in root_create_3d_back.transform)
    {
      Destroy(item.gameObject);
    }

    camera_3d.transform.SetLocalPosition(current_stage_data.pos_3d_camera.x, current_stage_data.pos_3d_camera.y, current_stage_data.pos_3d_camera.z);
    camera_3d_back.transform.SetLocalPosition(current_stage_data.pos_3d_back_camera.x, current_stage_data.pos_3d_back_camera.y, current_stage_data.pos_3d_back_camera.z);
    // Pushes the layout's arc quad count and wind into GimmickManager. The wind UI below reads
    // these values back from there.
    SingletonMonoBehaviour<GimmickManager>.Instance.parabola_quad_num = current_stage_data.parabola_quad_num;
    SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal = current_stage_data.wind_horizontal;
    SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical = current_stage_data.wind_vertical;

    // Same wind UI and particle-speed logic as in UpdateChallengeStageData, applied to the loaded
    // layout.
    float wind_power = 4f + (Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal) + Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical)) / 2.0f;

    obj_root_wind_horizontal.SetActive(false);
    obj_root_wind_vertical.SetActive(false);
    float def_move_offset = 0f;
    if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal != 0f)
    {
      def_move_offset += 150f;

      obj_root_wind_horizontal.transform.SetLocalPositionX(DEF_WIND_POS);
      obj_wind_arrow_horizontal.transform.SetLocalEulerAnglesZ((SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal > 0) ? 0 : 180);
      obj_root_wind_horizontal.SetActive(true);

      int width = Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal).ToString().Length;
      for (int i = 0; i < array_sp_wind_num_horizontal.Length; ++i)
      {
        array_sp_wind_num_horizontal[i].gameObject.SetActive(false);
      }
      int _num = (int)Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal);
      for (int i = width - 1; i >= 0; --i)
      {
        array_sp_wind_num_horizontal[i].gameObject.SetActive(true);
        array_sp_wind_num_horizontal[i].SetSprite((_num % 10).ToString());
        if (_num < 10)
        {
          break;
        }
        else
        {
          _num = (_num / 10);
        }

        def_move_offset += 50f;
      }
    }

    if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical != 0f)
    {
      obj_root_wind_vertical.transform.SetLocalPositionX(DEF_WIND_POS + def_move_offset);
      obj_wind_arrow_vertical.transform.SetLocalEulerAnglesZ((SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical > 0) ? 90 : 270);
      obj_root_wind_vertical.SetActive(true);

      int width = Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical).ToString().Length;
      for (int i = 0; i < array_sp_wind_num_vertical.Length; ++i)
      {
        array_sp_wind_num_vertical[i].gameObject.SetActive(false);
      }
      int _num = (int)Mathf.Abs(SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical);
      for (int i = width - 1; i >= 0; --i)
      {
        array_sp_wind_num_vertical[i].gameObject.SetActive(true);
        array_sp_wind_num_vertical[i].SetSprite((_num % 10).ToString());
        if (_num < 10)
        {
          break;
        }
        else
        {
          _num = (_num / 10);
        }
      }
    }
    obj_wind_caption.SetActive(obj_root_wind_horizontal.activeSelf || obj_root_wind_vertical.activeSelf);
    if (obj_wind_caption.activeSelf)
    {
      obj_wind_effect.SetActive(true);
      if (SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal != 0)
      {
        obj_wind_effect.transform.SetLocalPositionX((SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal >= 0) ? 1 : -1);
      }
      obj_wind_effect.transform.SetLocalEulerAnglesZ(270 + GetAngle(Vector3.zero, new Vector3(SingletonMonoBehaviour<GimmickManager>.Instance.wind_horizontal,
        SingletonMonoBehaviour<GimmickManager>.Instance.wind_vertical, 0)));
    }

    #region create Stage
    // Backdrop model loaded by the name stored in the data. If the root has no MeshRenderer, the
    // first one among its children is used for time-of-day tinting.
    obj_map = Instantiate(Resources.Load(current_stage_data.name_back_moedel)) as GameObject;
    obj_map.transform.parent = root_create_3d_back.transform;
    mesh_map = obj_map.GetComponent<MeshRenderer>();
    if (mesh_map == null)
    {
      mesh_map = obj_map.GetComponentInChildren<MeshRenderer>();
    }
    // Default fog settings. The stage-name checks below override colour, density or the on/off
    // switch per backdrop.
    RenderSettings.fog = true;
    RenderSettings.fogColor = new Color32(200, 214, 216, 255);
    RenderSettings.fogDensity = 0.003f;
    // The backdrop kind is inferred from the model's name, which also sets str_stage. Only town,
    // jungle and canyon call SetTimeZone, which needs mesh_map assigned above.
    if (obj_map.name.Contains("town"))
    {
      str_stage = "town_";
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;

      SetTimeZone();
    }

    if (obj_map.name.Contains("jungle"))
    {
      obj_sky_quad.transform.SetLocalPosition(76, 52, 650);
      str_stage = "jungle_";
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;

      SetTimeZone();
    }

    // The hall has no sky quad, uses black fog and gets its own back-camera placement.
    if (obj_map.name.Contains("hall"))
    {
      obj_sky_quad.SetActive(false);
      camera_3d_back.transform.SetLocalPosition(0f, 4.8f, -35.1f);
      camera_3d_back.transform.SetLocalEulerAngles(3.661f, 0f, 0f);
      RenderSettings.fogColor = new Color32(0, 0, 0, 255);
      RenderSettings.fogDensity = 0.0015f;
      str_stage = "hall_";
      ps_wind_engei_paper.gameObject.SetActive(true);
      ps_wind_engei_paper.startSpeed = wind_power;
    }
    if (obj_map.name.Contains("canyon"))
    {
      obj_sky_quad.transform.SetLocalPosition(0f, 86f, 921f);
      camera_3d_back.transform.SetLocalPosition(0, 59f, -35.1f);
      camera_3d_back.transform.SetLocalEulerAngles(2.3f, 0f, 0f);
      str_stage = "canyon_";
      RenderSettings.fogDensity = 0.001f;
      ps_wind_grandcanyon_leaf.gameObject.SetActive(true);
      ps_wind_grandcanyon_leaf.startSpeed = wind_power;

      SetTimeZone();
    }
    // Space turns fog off and swaps the sky quad material to mat_space.
    if (obj_map.name.Contains("space"))
    {
      RenderSettings.fog = false;
      obj_sky_quad.GetComponent<MeshRenderer>().material = mat_space;
      obj_sky_quad.transform.SetLocalPosition(0, 28, 921);
      str_stage = "space_";
      ps_wind_space_star.gameObject.SetActive(true);
      ps_wind_space_star.startSpeed = wind_power;
    }
    if (obj_map.name.Contains("school"))
    {
      obj_sky_quad.transform.SetLocalPosition(0f, 86f, 921f);
      RenderSettings.fogDensity = 0.0006f;
      camera_3d_back.transform.SetLocalPosition(0f, 50f, -35.1f);
      camera_3d_back.transform.SetLocalEulerAngles(0, 0f, 0f);
      str_stage = "school_";
      ps_wind_leaf.gameObject.SetActive(true);
      ps_wind_leaf.startSpeed = wind_power;
    }

    // Scaffold prefab prefix. Every later scaffold load depends on str_stage having been set by
    // one of the name checks above.
    str_prefab_scaffold = "base_scaffold_" + str_stage;
    // 開始用足場

    GameObject obj_start = Instantiate(Resources.Load(str_prefab_scaffold + (int)current_stage_data.scaffold_start.size)) as GameObject;
    // The start scaffold is placed at the layout's start position and registered like any other
    // gimmick. Its BoxCollider is used below to seat the jumper on top.
    obj_start.name = "Start_scaffold";
    obj_start.transform.parent = root_create_3d.transform;
    obj_start.transform.SetLocalPosition(current_stage_data.scaffold_start.pos.x, current_stage_data.scaffold_start.pos.y, current_stage_data.scaffold_start.pos.z);
    var bc_start = obj_start.GetComponent<BoxCollider>();
    {
      var go = obj_start.GetComponent<Gimmick.GimmickObject>();
      go.type = current_stage_data.scaffold_start.gimmick_type;
      go.type_move = current_stage_data.scaffold_start.move_type;
      go.move_distance = current_stage_data.scaffold_start.move_distance;
      go.move_time = current_stage_data.scaffold_start.move_time;
      if (type_stage == StageType.Space)
      {
        go.SetSinMove();
      }
      SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);
    }

    // 終了用足場
    GameObject obj_end = Instantiate(Resources.Load(str_prefab_scaffold + (int)current_stage_data.scaffold_end.size)) as GameObject;
    // The end scaffold keeps go_end in scope because the cheering character's parenting checks its
    // movement type.
    obj_end.name = "End_scaffold";
    obj_end.transform.parent = root_create_3d.transform;
    obj_end.transform.SetLocalPosition(current_stage_data.scaffold_end.pos.x, current_stage_data.scaffold_end.pos.y, current_stage_data.scaffold_end.pos.z);
    var bc_end = obj_end.GetComponent<BoxCollider>();
    var go_end = obj_end.GetComponent<Gimmick.GimmickObject>();
    {
      go_end.type = current_stage_data.scaffold_end.gimmick_type;
      go_end.type_move = current_stage_data.scaffold_end.move_type;
      go_end.move_distance = current_stage_data.scaffold_end.move_distance;
      go_end.move_time = current_stage_data.scaffold_end.move_time;
      if (type_stage == StageType.Space)
      {
        go_end.SetSinMove();
      }
      SingletonMonoBehaviour<GimmickManager>.Instance.Add(go_end);
    }

    // ターゲットキャラ
    string str_char = string.Empty;
    // The jumper prefab name combines the alternate-jumper flag with the pair flag, giving four
    // possible prefabs.
    if (!is_takashi)
    {
      if (!is_pair)
      {
        str_char = "saitou";
      }
      else
      {
        str_char = "saitou_pair";
      }
    }
    else
    {
      if (!is_pair)
      {
        str_char = "takashi";
      }
      else
      {
        str_char = "takashi_pair";
      }
    }
    // The jumper stands on top of the start scaffold's collider. For a scaffold at y 2 with
    // collider centre y 0 and height 1, the jumper sits at y 2.5, with z fixed at -0.5.
    GameObject obj_char = GameObject.Instantiate(Resources.Load(str_char)) as GameObject;
    obj_char.transform.parent = root_create_3d.transform;
    obj_char.transform.SetLocalPosition(
      obj_start.transform.localPosition.x + bc_start.center.x,
      obj_start.transform.localPosition.y + bc_start.center.y + bc_start.size.y / 2,
      -0.5f);
    // In a pair prefab the collision and animation components sit on a child, so they are looked
    // up in children. is_sub_char records the pair case for the start voice.
    SimpleCollisionPropagation scp_char = (!is_pair) ? obj_char.GetComponent<SimpleCollisionPropagation>() : obj_char.GetComponentInChildren<SimpleCollisionPropagation>();
    scp_char.obj_target = obj_char_cheer;
    char_manager.char_anim_jumper = (!is_pair) ? obj_char.GetComponent<CharacterAnim>() : obj_char.GetComponentInChildren<CharacterAnim>();
    char_manager.char_anim_jumper.is_sub_char = is_pair;
    char_manager.obj_jumper = obj_char;
    // On Space the jumper is parented to the start scaffold so that it rides the scaffold's sine
    // movement.
    if (type_stage == StageType.Space)
    {
      obj_char.transform.parent = obj_start.transform;
    }
    // Only single-jumper Stage mode adds a cheering character. It uses the other single-jumper
    // prefab and stands 0.3 to the right of the end scaffold top, turned 180° to face back.
    if (game_mode == GameMode.Stage)
    {
      if (!is_pair)
      {
        string str_stick_char = "takashi";
        if (is_takashi)
        {
          str_stick_char = "saitou";
        }
        GameObject obj_stick_char = GameObject.Instantiate(Resources.Load(str_stick_char)) as GameObject;
        obj_stick_char.transform.parent = root_create_3d.transform;
        Transform tran_stick_char = obj_stick_char.transform;
        tran_stick_char.SetLocalPosition(
          obj_end.transform.localPosition.x + bc_end.center.x + 0.3f,
          obj_end.transform.localPosition.y + bc_end.center.y + bc_end.size.y / 2,
          0f);
        tran_stick_char.SetLocalEulerAnglesY(180);
        char_manager.char_anim_cheer = obj_stick_char.GetComponent<CharacterAnim>();
        char_manager.obj_cheer = obj_stick_char;
        // The cheerer rides the end scaffold if the scaffold moves or the stage is Space.
        if (go_end.type_move != Gimmick.MoveType.None ||
          type_stage == StageType.Space)
        {
          obj_stick_char.transform.parent = obj_end.transform;
        }
      }
    }

    // リング
    string str_ring = string.Empty;
    // Ring style choice matching RefreshRing. This path also copies each ring's gimmick_type onto
    // its GimmickObject.
    switch (str_stage)
    {
      case "space_":
        string[] no_fire = { "star", "rainbow", "heart", "crystal", };
        str_ring = "Ring_" + no_fire[Random.Range(0, no_fire.Length)] + "_";
        break;
      default:
        string[] all = { "star", "rainbow", "heart", "fire", "crystal", };
        str_ring = "Ring_" + all[Random.Range(0, all.Length)] + "_";
        break;
    }

    current_ring_num = current_stage_data.list_ring.Count;

    for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
    {
      StageDataObject.tag_RingData data = current_stage_data.list_ring[i];
      if (data.move_type != Gimmick.MoveType.None)
      {
        string[] moving_types = { "star", "heart" };
        str_ring = "Ring_" + moving_types[Random.Range(0, moving_types.Length)] + "_";
        break;
      }
    }

    for (int i = 0; i < current_stage_data.list_ring.Count; ++i)
    {
      GameObject obj = Instantiate(Resources.Load(str_ring + (int)current_stage_data.list_ring[i].size)) as GameObject;
      obj.transform.parent = root_create_3d.transform;
      obj.transform.SetLocalPosition(current_stage_data.list_ring[i].pos.x, current_stage_data.list_ring[i].pos.y, current_stage_data.list_ring[i].pos.z);
      obj.transform.localRotation = current_stage_data.list_ring[i].rot;
      var go = obj.GetComponent<Gimmick.GimmickObject>();
      go.type = current_stage_data.list_ring[i].gimmick_type;
      go.type_move = current_stage_data.list_ring[i].move_type;
      go.move_distance = current_stage_data.list_ring[i].move_distance;
      go.move_time = current_stage_data.list_ring[i].move_time;
      SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);
    }


    // ギミック
    for (int i = 0; i < current_stage_data.list_gimmick.Count; ++i)
    {
      // Gimmick spawning matching the challenge path. Here the type is not copied onto the
      // GimmickObject.
      GameObject obj_gimmick = null;
      switch (current_stage_data.list_gimmick[i].gimmick_type)
      {
        case Gimmick.Type.Needle:
          obj_gimmick = Instantiate(Resources.Load("GimmickNeedle")) as GameObject;
          break;
        case Gimmick.Type.Spring:
          obj_gimmick = Instantiate(Resources.Load("GimmickSpring")) as GameObject;
          break;
        case Gimmick.Type.Obstacle:
          obj_gimmick = Instantiate(Resources.Load("GimmickObstacle")) as GameObject;
          break;
        case Gimmick.Type.Fan:
          obj_gimmick = Instantiate(Resources.Load("GimmickFan")) as GameObject;
          break;
      }

      obj_gimmick.transform.parent = root_create_3d.transform;
      obj_gimmick.transform.SetLocalPosition(current_stage_data.list_gimmick[i].pos.x, current_stage_data.list_gimmick[i].pos.y, current_stage_data.list_gimmick[i].pos.z);
      obj_gimmick.transform.localRotation = current_stage_data.list_gimmick[i].rot;
      var go = obj_gimmick.GetComponent<Gimmick.GimmickObject>();
      go.type_move = current_stage_data.list_gimmick[i].move_type;
      go.move_distance = current_stage_data.list_gimmick[i].move_distance;
      go.move_time = current_stage_data.list_gimmick[i].move_time;
      SingletonMonoBehaviour<GimmickManager>.Instance.Add(go);

    }

    // The character manager is initialised only after the jumper, the cheerer and the end scaffold
    // exist.
    char_manager.Init();
    char_manager.SetEndScaffoldPos(obj_end, bc_end);
    // Start sequence: after 0.7 s a random start voice plays and the start effect appears. 1.4 s
    // later the tutorial opens for Stage mode stage 0, and the jumper is set to standby.
    WaitAfterExec(0.7f, () =>
      {
        // Pair jumpers draw from their own voice set. A single jumper's voice set depends on which
        // character its animator reports.
        if (char_manager.char_anim_jumper.is_sub_char)
        {
          string[] cheer_sub_char = { "start_8", "start_9", "start_10", };
          SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(cheer_sub_char[Random.Range(0, cheer_sub_char.Length)], 0);
        }
        else
        {
          switch (char_manager.char_anim_jumper.CurrentCharacter)
          {
            case CharacterAnim.Character.Saito:
              string[] cheer_takashi = { "start_0", "start_1", "start_2", "start_3", };
              SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(cheer_takashi[Random.Range(0, cheer_takashi.Length)], 0);
              break;
            case CharacterAnim.Character.Takashi:
              string[] cheer_saitou = { "start_4", "start_5", "start_6", "start_7", };
              SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(cheer_saitou[Random.Range(0, cheer_saitou.Length)], 0);
              break;
            default:
              break;
          }
        }
        obj_ef_start.SetActive(true);
        WaitAfterExec(1.4f, () =>
          {
            if (SingletonMonoBehaviour<GameManager>.Instance.selectGameMode == GameMode.Stage
              && SingletonMonoBehaviour<GameManager>.Instance.selectStageNo == 0)
            {
              obj_root_tutorial.SetActive(true);
            }
            char_manager.SetStandby();
          });
      });

    #endregion
  }

  /// <summary>
  /// Returns the direction from _pos1 to _pos2 in degrees, from -180 to 180, using only x and y.
  /// From the origin to (1, 1) it returns 45.
  /// </summary>
  public float GetAngle(Vector3 _pos1, Vector3 _pos2)
  {
    float diff_x = _pos2.x - _pos1.x;
    float diff_y = _pos2.y - _pos1.y;
    float rad = Mathf.Atan2(diff_y, diff_x);

    return rad * Mathf.Rad2Deg;
  }

  /// <summary>
  /// Picks Morning 60%, Evening 20% or Night 20%, except on selected stage 0, where the current
  /// zone is kept. Then it applies that zone's sky, backdrop and fog colours. Challenge mode forces
  /// stage 0 in Start, so it starts from the current zone, which is Morning unless changed earlier.
  /// </summary>
  private void SetTimeZone()
  {
    float[] probs = { 60, 20, 20 };
    if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo != 0)
    {
      current_time_zone = (TimeZone)(int)Choose(probs);
    }
    switch (current_time_zone)
    {
      case TimeZone.Morning:
        mesh_sky.material.SetColor("_Color", color_morning_main);
        mesh_sky.material.SetColor("_SubColor", color_morning_sub);
        mesh_map.material.SetColor("_Color", color_morning_model);
        RenderSettings.fogColor = color_morning_fog;
        break;
      case TimeZone.Evening:
        mesh_sky.material.SetColor("_Color", color_evening_main);
        mesh_sky.material.SetColor("_SubColor", color_evening_sub);
        mesh_map.material.SetColor("_Color", color_evening_model);
        RenderSettings.fogColor = color_evening_fog;
        break;
      case TimeZone.Night:
        mesh_sky.material.SetColor("_Color", color_night_main);
        mesh_sky.material.SetColor("_SubColor", color_night_sub);
        mesh_map.material.SetColor("_Color", color_night_model);
        RenderSettings.fogColor = color_night_fog;
        break;
    }
  }

  private void Update()
  {
    #region time-zone
    // Time of day changes only in Challenge mode.
    if (game_mode == GameMode.Challenge)
    {
      time_zone_cnt += TimeManager.DeltaTime;
      // Once the zone's duration is reached, the counter and blend restart and the zone advances
      // cyclically: Night (2) + 1 = 3, and 3 % 3 = 0, which is Morning.
      if (time_zone_cnt >= time_rate[(int)current_time_zone] * time_wait)
      {
        time_zone_cnt = 0f;
        time_change_color = 0f;
        current_time_zone = (TimeZone)(((int)current_time_zone + 1) % (int)TimeZone._Max);
        // Each case pairs the new zone's colours with those of the zone before it, so the blend
        // starts from the previous look.
        switch (current_time_zone)
        {
          case TimeZone.Morning:
            current_sky_main_color = color_morning_main;
            prev_sky_main_color = color_night_main;
            current_sky_sub_color = color_morning_sub;
            prev_sky_sub_color = color_night_sub;
            current_model_color = color_morning_model;
            prev_model_color = color_night_model;
            current_fog_color = color_morning_fog;
            prev_fog_color = color_night_fog;
            break;
          case TimeZone.Evening:
            current_sky_main_color = color_evening_main;
            prev_sky_main_color = color_morning_main;
            current_sky_sub_color = color_evening_sub;
            prev_sky_sub_color = color_morning_sub;
            current_model_color = color_evening_model;
            prev_model_color = color_morning_model;
            current_fog_color = color_evening_fog;
            prev_fog_color = color_morning_fog;
            break;
          case TimeZone.Night:
            current_sky_main_color = color_night_main;
            prev_sky_main_color = color_evening_main;
            current_sky_sub_color = color_night_sub;
            prev_sky_sub_color = color_evening_sub;
            current_model_color = color_night_model;
            prev_model_color = color_evening_model;
            current_fog_color = color_night_fog;
            prev_fog_color = color_evening_fog;
            break;
        }
      }

      if (time_change_color < 1f)
      {
        // The blend rises by 0.5 per second, so a transition takes 2 seconds. It is clamped at 1
        // so the last frame lands exactly on the target colours.
        time_change_color += 0.5f * TimeManager.DeltaTime;
        if (time_change_color >= 1f)
        {
          time_change_color = 1f;
        }
        mesh_sky.material.SetColor("_Color", Color.Lerp(prev_sky_main_color, current_sky_main_color, time_change_color));
        mesh_sky.material.SetColor("_SubColor", Color.Lerp(prev_sky_sub_color, current_sky_sub_color, time_change_color));
        mesh_map.material.SetColor("_Color", Color.Lerp(prev_model_color, current_model_color, time_change_color));
        RenderSettings.fogColor = Color.Lerp(prev_fog_color, current_fog_color, time_change_color);
      }
    }
    #endregion

    // Home, Escape and Menu act as the back key. The checks below run in priority order: ignore
    // during a fade or while the pause button is hidden, close help if open, ignore while the name
    // dialog is open, then toggle pause only when no other dialog is open.
    if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
    {
      if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading)
      {
        return;
      }

      if (!obj_pause_button.activeSelf)
      {
        return;
      }

      if (SingletonCustom<HelpManager>.Instance.IsShowHelp())
      {
        SingletonCustom<HelpManager>.Instance.ClickBackButton();
        return;
      }

      if (dialog_name.IsOpen)
      {
        return;
      }

      if (!SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog())
      {
        // Closing pause restores timeScale to 1. Opening it goes through OnClickPauseButton, which
        // sets timeScale to 0.
        if (layout_pause.gameObject.activeSelf)
        {
          SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cancel", 0);
          Time.timeScale = 1;
          layout_pause.gameObject.SetActive(false);
        }
        else
        {
          OnClickPauseButton();
        }
      }
    }
  }

  /// <summary>
  /// Must set game_mode and selectStageNo before CreateStage, which reads both. GimmickManager is
  /// reset before CreateStage adds the new pieces.
  /// </summary>
  void Start()
  {
    game_mode = SingletonMonoBehaviour<GameManager>.Instance.selectGameMode;
    switch (game_mode)
    {
      case GameMode.Stage:
        layout_score.SetActive(false);
        // Stage mode shows the stage label with a 1-based number, so stage index 0 is shown as 1.
        // The score layout is hidden in Stage mode.
        text_stage_info.text = "ステージ " + (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo + 1);
        break;
      case GameMode.Challenge:
        SingletonMonoBehaviour<GameManager>.Instance.selectStageNo = 0;
        layout_score.SetActive(true);
        text_stage_info.text = "チャレンジ";
        break;
    }
    SingletonMonoBehaviour<GimmickManager>.Instance.Reset();
    CurrentScore = 0;
    CreateStage(SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
  }

  /// <summary>
  /// Marks the current stage as unlocked in memory and in PlayerPrefs, then opens the clear result
  /// with the character manager's stage rate. The PlayerPrefs key ends in a three-digit stage
  /// number, so stage 5 gives a key ending in "005".
  /// </summary>
  public void DoClear()
  {
    obj_pause_button.SetActive(false);
    obj_help_button.SetActive(false);
    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("highscore", 0);
    SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo] = true;
    PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + SingletonMonoBehaviour<GameManager>.Instance.selectStageNo.ToString("000"), 1);
    result_clear.Open(char_manager.CurrentStageRate);
    result_clear.gameObject.SetActive(true);
    SingletonMonoBehaviour<GameManager>.Instance.ReleaseNextThreeStage();
  }

  public void DoGameOver()
  {
    obj_pause_button.SetActive(false);
    obj_help_button.SetActive(false);
    // In Challenge mode a score of 0 or less goes straight to the result without sending.
    // Otherwise the score is sent, after asking for a ranking name if none is set.
    if (game_mode == GameMode.Challenge)
    {
      if (CurrentScore <= 0)
      {
        DoResultChallenge();
        return;
      }
      if (!SingletonMonoBehaviour<GameManager>.Instance.IsSettingRankingName())
      {
        dialog_name.Open(() =>
          {
            SendScore();
          });
      }
      else
      {
        SendScore();
      }
    }
    else
    {
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("gameover", 0f);
      SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
      obj_result_gameover.SetActive(true);
    }
  }

  /// <summary>
  /// Sends the score under the stored ranking name. On success it shows the result and keeps the
  /// higher of this score and the saved best. On failure it only shows the result.
  /// </summary>
  public void SendScore()
  {
    SingletonMonoBehaviour<GameManager>.Instance.SendScoreRanking(SingletonMonoBehaviour<GameManager>.Instance.GetRankingName(),
      CurrentScore,
      () =>
      {
        DoResultChallenge();
        if (CurrentScore > PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0))
        {
          PlayerPrefs.SetInt(Define.SAVE_ENDLESS_SCORE, CurrentScore);
        }
      }
    , () =>
      {
        // 送信できなかったよ
        DoResultChallenge();
      });
  }

  /// <summary>
  /// Leaves the session and loads the "Title" scene through the transition manager.
  /// </summary>
  public void CancelConnect()
  {
    SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel("Title");
  }

  /// <summary>
  /// Hides the pause and help buttons, stops the BGM and opens the challenge result with the final
  /// score.
  /// </summary>
  public void DoResultChallenge()
  {
    obj_pause_button.SetActive(false);
    obj_help_button.SetActive(false);
    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
    result_challenge.gameObject.SetActive(true);
    result_challenge.Open(CurrentScore);
  }

  /// <summary>
  /// 半角文字列 -> 全角文字列
  /// </summary>
  /// <param name="s"></param>
  /// <returns></returns>
  private string ToFullWidthDigit(string s)
  {
    char[,] arr =
      {
        { '0', '０' },
        { '1', '１' },
        { '2', '２' },
        { '3', '３' },
        { '4', '４' },
        { '5', '５' },
        { '6', '６' },
        { '7', '７' },
        { '8', '８' },
        { '9', '９' },
      };

    // arr holds 20 chars in 2 columns, so the loop runs 10 times, replacing each ASCII digit with
    // its full-width form. For example, "105" becomes "１０５"; other characters are left unchanged.
    for (int i = 0; i < (arr.Length / arr.GetLength(1)); ++i)
    {
      s = s.Replace(arr[i, 0], arr[i, 1]);
    }

    return s;
  }
}
