/*
 * Drives one character's Animator by swapping random clips into an AnimatorOverrideController and
 * then setting bool parameters whose names come from array_param_key, indexed by Param. Pose,
 * thorn and cheer actions also pick a random face to go with them. A character with is_sub_char
 * set and a linked sub_char_anim forwards its face, pose, costume and clip choices to that
 * partner, handing over the same pose slots so both play matching pair clips. Awake must run first
 * because it creates the lists that SetAnim and SetRandomPoseAnim clear, and SetRandomPoseAnim
 * must run before a pose SetAnim because it fills the per-slot lists that SetAnim reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CharacterAnim : MonoBehaviourExtension
{
	public enum ActionType
	{
		Jump = 0,
		Cheer,
	}
	public enum Param
	{
		GoSquat,
		CancelSquat,
		GoJump,
		GoPase,
		GoDown,
		GoLanding,
		GoClear,
		GoStart,
		Wink,
		GoDirectDown,
		GoDownToPose,
		GoPoseToJump,
		GoStand,
		GoThorn,
		GoApplause,
		GoRejoice,
		FaceAnger,
		FaceBitAfraid,
		FaceBitterSmile,
		FaceCallOut,
		FaceOneWink,
		FaceScared,
		FaceSleep,
		FaceSmile,
		FaceDefault,
		GoDistanceFallLeft,
		GoDistanceFallRight,
	}
	public enum Character
	{
		Saito,
		Takashi,
	}

	[SerializeField] Animator animator;
	/// <summary>
	/// Pair clips, used when is_sub_char is set or when pair indices are passed in. Their names
	/// must contain digits, since SetAnim parses those digits as an int.
	/// </summary>
	[SerializeField] AnimationClip[] array_pose_anim_pair;
	[SerializeField] AnimationClip[] array_pose_anim;
	[SerializeField] AnimationClip[] array_start_anim;
	[SerializeField] AnimationClip[] array_down_anim;
	[SerializeField] AnimationClip[] array_landing_anim;
	[SerializeField] AnimationClip[] array_clear_anim;
	[SerializeField] AnimationClip[] array_cheer_anim;
	[SerializeField] CharacterAnim.Character current_char;
	[SerializeField] GameObject obj_main_char_anim;
	[SerializeField] CharacterAnim sub_char_anim;
	[SerializeField] GameObject obj_root_head;
	public bool is_sub_char = false;
	public CharacterAnim.ActionType act_type;
	/// <summary>
	/// Indexed by (int)Param, so it needs at least 27 entries, in the same order as the Param
	/// members.
	/// </summary>
	public string[] array_param_key;
	public SkinnedMeshRenderer target_renderer;
	/// <summary>
	/// Entry 0 is the common texture, and the other entries are the rare ones picked by SetCostume.
	/// </summary>
	public Texture2D[] array_change_tex;

	private WigObject obj_wig = null;

	private int current_pose_idx = 0;
	public int CurrentPoseIdx
	{ 
		get{ return current_pose_idx; }
	}

	/// <summary>
	/// Pose slot picked last time. It starts at -1 so the first draw never has to repeat.
	/// </summary>
	private int  prev_rand = -1;

	private CharacterAnim.Param current_param = Param.GoStart;
	public CharacterAnim.Character CurrentCharacter
	{
		get{ return current_char; }
	}
	
	private List<CharacterAnim.Param> list_face_param = null;
	/// <summary>
	/// Name of the last chosen pose clip. SetAnim checks it to avoid repeating a clip, and its
	/// digits select the jacket value and sleep face.
	/// </summary>
	private string set_pose_name = string.Empty;

	/// <summary>
	/// Digits parsed from each pose slot's original clip name, in clip order, appended to the
	/// parameter key in pair mode. list_pose_idx holds the array_pose_anim index given to each slot
	/// in the other mode.
	/// </summary>
	private List<string> list_pair_pose_key = null;
	private List<int> list_pose_idx = null;

	/// <summary>
	/// Sizes of the slot range SetAnim draws from, 7 normally and 4 in pair mode. The matching list
	/// must already hold that many entries.
	/// </summary>
	private readonly int POSE_SET_NUM = 7;
	private readonly int POSE_PAIR_SET_NUM = 4;

	/// <summary>
	/// Returns -90 for Saito and 90 for Takashi. It returns 0 only for a value outside the enum.
	/// </summary>
	public float GetPoseAngle()
	{
		float _angle = 0f;
		switch ( this.current_char )
		{
		case Character.Saito:
			_angle = -90f;
			break;
		case Character.Takashi:
			_angle = 90f;
			break;
		}
		return _angle;
	}

	public CharacterAnim.Param CurrentParam
	{
		get{ return current_param; }
	}

	/// <summary>
	/// Forwards to the partner first, then turns on its own face bool. This method only ever sets a
	/// face bool to true.
	/// </summary>
	public void SetFace( CharacterAnim.Param _param )
	{
		if ( this.is_sub_char && this.sub_char_anim != null )
		{
			this.sub_char_anim.SetFace( _param );
		}
		animator.SetBool( array_param_key [(int)_param], true );

	}

	/// <summary>
	/// Sets the bool for _param and, for pose params, picks a pose slot and appends it to the key.
	/// It then picks a random face and mirrors everything to the partner. _rnd_idx is -1 from
	/// callers and holds the main character's slot when the partner is called.
	/// </summary>
	public void SetAnim( CharacterAnim.Param _param, bool _is_on = true, int _rnd_idx = -1 )
	{
		this.current_param = _param;

		var _regex		= new Regex("[^0-9]");
		string _set_param	= this.array_param_key [(int)_param];
		int _rnd_pose_idx	= -1;
		switch ( _param )
		{
		case CharacterAnim.Param.GoPase:
		case CharacterAnim.Param.GoDownToPose:
			 _rnd_pose_idx = UnityEngine.Random.Range( 0, (this.is_sub_char == false ) ? this.POSE_SET_NUM : this.POSE_PAIR_SET_NUM );	
			if ( _rnd_idx != -1 )
			{
				_rnd_pose_idx = _rnd_idx;
			}
			else
			{
				// Redraws until the slot differs from prev_rand. A draw whose clip has the same
				// name as the last pose is reset to prev_rand, which forces another draw. Example:
				// prev_rand is 2 and the first draw is 2, so the loop runs. A draw of 5 with the
				// same clip name resets to 2, and a draw of 3 with a different name ends the loop.
				while( _rnd_pose_idx == this.prev_rand )
				{
					_rnd_pose_idx = UnityEngine.Random.Range( 0, (this.is_sub_char == false ) ? this.POSE_SET_NUM : this.POSE_PAIR_SET_NUM );	
					if ( this.is_sub_char || _rnd_idx != -1 )
					{
						if ( this.set_pose_name.CompareTo( this.array_pose_anim_pair[ _rnd_pose_idx ].name ) == 0 )
						{
							_rnd_pose_idx = this.prev_rand;	
						}
					}
					else if ( this.set_pose_name.CompareTo( this.array_pose_anim[ this.list_pose_idx[ _rnd_pose_idx ] ].name ) == 0 )
					{
						_rnd_pose_idx = this.prev_rand;	
					}
				}
			}

			this.prev_rand = _rnd_pose_idx;

			if ( this.is_sub_char || _rnd_idx != -1 )
			{
				// Pair mode uses the digits from the slot's original clip name as the suffix.
				// current_pose_idx becomes the last pair index whose name contains the chosen
				// name, shifted by both characters' pose counts, because the loop does not break.
				_set_param += this.list_pair_pose_key[ _rnd_pose_idx ];

				this.set_pose_name = this.array_pose_anim_pair[ _rnd_pose_idx ].name;

				for ( int _pose_idx = 0; _pose_idx < this.array_pose_anim_pair.Length; _pose_idx++ )
				{
					if ( this.array_pose_anim_pair[ _pose_idx ].name.Contains( this.set_pose_name ) )
					{
						this.current_pose_idx = _pose_idx + Define.POSE_SAITOU_NUM + Define.POSE_TAKASHI_NUM;
					}
				}
			}
			else
			{
				// The slot number itself (0 to 6) is the suffix. current_pose_idx is the clip's
				// place in array_pose_anim, shifted by Define.POSE_SAITOU_NUM for Takashi.
				_set_param += _rnd_pose_idx;

				this.set_pose_name = this.array_pose_anim[ this.list_pose_idx[ _rnd_pose_idx ] ].name;

				for ( int _pose_idx = 0; _pose_idx < this.array_pose_anim.Length; _pose_idx++ )
				{
					if ( this.array_pose_anim[ _pose_idx ].name == this.set_pose_name )
					{
						switch ( this.current_char )
						{
						case Character.Saito:
							this.current_pose_idx = _pose_idx;
							break;
						case Character.Takashi:
							this.current_pose_idx = _pose_idx + Define.POSE_SAITOU_NUM; 
							break;
						}
					}
				}
			}
			UnityEngine.Debug.Log("pose_name:" + this.set_pose_name );
			UnityEngine.Debug.Log("pose_idx:" + this.current_pose_idx );
			break;			
		}

		// Cleared on every call, then filled with the faces to pick from for this param.
		this.list_face_param.Clear();
		// The partner receives this slot, so it takes the pair branch with the same slot. For
		// non-pose params it receives -1 and only mirrors the bool.
		this.animator.SetBool( _set_param, _is_on );

		if ( this.is_sub_char && this.sub_char_anim != null )
		{
			this.sub_char_anim.SetAnim( _param, _is_on, _rnd_pose_idx );
		}

		switch( _param )
		{
		case CharacterAnim.Param.GoDownToPose:
		case CharacterAnim.Param.GoPase:
			switch ( this.current_char )
			{
			case Character.Saito:
				// Jacket resets to 0 on each pose. The regex strips every non-digit, so a name
				// like pose_1_2 parses to 12. A name with no digits makes int.Parse throw. A
				// result of 0 sets jacket to 100, and 9 or 23 adds the sleep face.
				this.animator.SetFloat("jacket", 0f );
				this.list_face_param.Add( CharacterAnim.Param.FaceBitterSmile );
				this.list_face_param.Add( CharacterAnim.Param.FaceSmile );
				if ( UnityEngine.Random.Range( 0, 2 ) == 0 )
				{
					this.list_face_param.Add( CharacterAnim.Param.FaceOneWink );
				}
				switch ( int.Parse( _regex.Replace( this.set_pose_name, string.Empty ) ) )
				{
				case 0:
					this.animator.SetFloat("jacket", 100f );
					break;
				case 9:
				case 23:
					this.list_face_param.Add( CharacterAnim.Param.FaceSleep );
					break;
				}

				break;
			case Character.Takashi:
				this.animator.SetFloat("jacket", 0f );
				this.list_face_param.Add( CharacterAnim.Param.FaceBitterSmile );
				this.list_face_param.Add( CharacterAnim.Param.FaceSmile );
				if ( UnityEngine.Random.Range( 0, 2 ) == 0 )
				{
					this.list_face_param.Add( CharacterAnim.Param.FaceOneWink );
				}
				switch ( int.Parse( _regex.Replace( this.set_pose_name, string.Empty ) ) )
				{
				case 0:
					this.animator.SetFloat("jacket", 100f );
					break;
				case 9:
				case 23:
					this.list_face_param.Add( CharacterAnim.Param.FaceSleep );
					break;
				}

				break;
			}
			// Chooses uniformly from 2 to 4 candidates. The one-wink face is a candidate half of
			// the time.
			this.SetFace( this.list_face_param[ UnityEngine.Random.Range( 0, this.list_face_param.Count )] );
			break;
		case CharacterAnim.Param.GoThorn:
			this.list_face_param.Add( CharacterAnim.Param.FaceScared );
			this.list_face_param.Add( CharacterAnim.Param.FaceBitAfraid );
			this.list_face_param.Add( CharacterAnim.Param.FaceCallOut );
			this.SetFace( this.list_face_param[ UnityEngine.Random.Range( 0, this.list_face_param.Count ) ] );
			break;
		case CharacterAnim.Param.GoRejoice:
		case CharacterAnim.Param.GoApplause:
			this.list_face_param.Add( CharacterAnim.Param.FaceSmile );
			this.list_face_param.Add( CharacterAnim.Param.FaceOneWink );
			this.SetFace( this.list_face_param[ UnityEngine.Random.Range( 0, this.list_face_param.Count ) ] );
			break;
		}

	}

	/// <summary>
	/// Builds a new override controller over the current one and assigns clips by substring of each
	/// original clip name. Later checks overwrite earlier ones when one name matches several.
	/// </summary>
	public void SetRandomPoseAnim( List<int> _pair_idx = null )
	{
		var _override_controller				= new AnimatorOverrideController();
		_override_controller.runtimeAnimatorController	= this.animator.runtimeAnimatorController;

		if ( this.is_sub_char && _pair_idx == null )
		{
			// Slots 0 to 6 are clamped to the last pair clip. With 4 pair clips the list is
			// 0,1,2,3,3,3,3. The same list is passed to the partner so both get the same clips.
			_pair_idx = new List<int>();
			for ( int _idx = 0; _idx < this.POSE_SET_NUM; _idx++ )
			{
				int _set_idx = _idx;
				if ( _idx >= this.array_pose_anim_pair.Length )
				{
					_set_idx = this.array_pose_anim_pair.Length - 1;
				}
				_pair_idx.Add( _set_idx );
			}
		}

		var _clips = _override_controller.clips;
		int _idx_num = -1;
		int _pose_count = 0;
		var _regex = new Regex("[^0-9]");
		this.list_pair_pose_key.Clear();
		this.list_pose_idx.Clear();

		for (int i = 0; i < _override_controller.clips.Length; i++)
		{
			if ( _override_controller.clips [i].originalClip.name.Contains ("pase") 
				|| _override_controller.clips [i].originalClip.name.Contains ("pairPose") )
			{
				if ( this.is_sub_char || _pair_idx != null )
				{
					this.list_pair_pose_key.Add( string.Empty + int.Parse( _regex.Replace( _override_controller.clips [i].originalClip.name, string.Empty ) ) );
					_clips [i].overrideClip = this.array_pose_anim_pair [_pair_idx [_pose_count]];
					_pose_count++;
				}
				else
				{
					// Draws distinct indices, so array_pose_anim needs at least as many clips as
					// there are pose slots, otherwise this loop cannot end.
					_idx_num = UnityEngine.Random.Range( 0, this.array_pose_anim.Length);
		
					while ( this.list_pose_idx.Contains( _idx_num ) == true )
					{
						_idx_num = UnityEngine.Random.Range( 0, this.array_pose_anim.Length);
					}

					_clips [i].overrideClip = this.array_pose_anim [_idx_num];
					this.list_pose_idx.Add( _idx_num );
				}
			}

			if (_override_controller.clips [i].originalClip.name.IndexOf ("start") >= 0) {
				_clips [i].overrideClip = array_start_anim [UnityEngine.Random.Range (0, array_start_anim.Length)];
			}
			
			if (_override_controller.clips [i].originalClip.name.IndexOf ("landing") >= 0) {
				_clips [i].overrideClip = array_landing_anim [UnityEngine.Random.Range (0, array_landing_anim.Length)];
			}
			
			if (_override_controller.clips [i].originalClip.name.IndexOf ("down") >= 0) {
				_clips [i].overrideClip = array_down_anim [UnityEngine.Random.Range (0, array_down_anim.Length)];
			}

			if ( _override_controller.clips [i].originalClip.name.IndexOf ("clear") >= 0 || _override_controller.clips [i].originalClip.name.IndexOf ("end") >= 0 ) {
				_clips [i].overrideClip = array_clear_anim [UnityEngine.Random.Range (0, array_clear_anim.Length)];
			}
		}

		// The edited pairs take effect once the array is assigned back and the override controller
		// replaces the animator's controller.
		_override_controller.clips						= _clips;
		this.animator.runtimeAnimatorController			= _override_controller;

		if ( this.is_sub_char && this.sub_char_anim != null )
		{
			this.sub_char_anim.SetRandomPoseAnim( _pair_idx );
		}

	}

	/// <summary>
	/// Texture 0 is chosen for rolls 0 to 89 of 0 to 99 (90%). Otherwise a texture from index 1
	/// onward is chosen at random.
	/// </summary>
	public void SetCostume( bool _is_wig = true )
	{
		int _tex_rand = UnityEngine.Random.Range( 0, 100);
		if ( _tex_rand < 90 )
		{
			this.target_renderer.material.mainTexture = this.array_change_tex[0];
		}
		else
		{
			this.target_renderer.material.mainTexture = this.array_change_tex[ UnityEngine.Random.Range( 1, this.array_change_tex.Length ) ];
		}

		if ( _is_wig && this.is_sub_char == false )
		{
			// A 10% chance of a wig, only for a non-partner character. Range(1, 7) gives 1 to 6,
			// formatted with three digits, so 3 becomes 003.
			int _wig_rand = UnityEngine.Random.Range( 0, 100);
			if ( _wig_rand < 10 )
			{
				GameObject _obj_wig = null;
				switch ( this.current_char )
				{
				case Character.Saito:
					_obj_wig = Instantiate( Resources.Load( "wig_saitou_" + UnityEngine.Random.Range(1, this.POSE_SET_NUM ).ToString("000") ) ) as GameObject;
					break;
				case Character.Takashi:
					_obj_wig = Instantiate( Resources.Load( "wig_takashi_" + UnityEngine.Random.Range(1, this.POSE_SET_NUM ).ToString("000") ) ) as GameObject;
					break;
				}
				// The wig is attached to the head root at zero local offset and rotation, and its
				// WigObject is kept for CheckWig.
				_obj_wig.transform.parent = this.obj_root_head.transform;
				_obj_wig.transform.SetLocalPosition( 0f, 0f, 0f );
				_obj_wig.transform.SetLocalEulerAngles( 0f, 0f, 0f );
	
				this.obj_wig = _obj_wig.GetComponent< WigObject >();
			}
		}
		if ( this.is_sub_char && this.sub_char_anim != null )
		{
			// Passes false so the partner never gets a wig.
			this.sub_char_anim.SetCostume( false );
		}
	}

	/// <summary>
	/// Each call gives an attached, unmoving wig a 1-in-100 chance to start moving. The wig gets a
	/// velocity whose z part is scaled by frame time, and it is reparented to this object's parent
	/// so it leaves the head. Once is_move is true, later calls do nothing.
	/// </summary>
	public void CheckWig()
	{
		if ( this.obj_wig != null )
		{
			if ( this.obj_wig.is_move == false )
			{
				if ( UnityEngine.Random.Range( 0, 100) == 0 )
				{
					this.obj_wig.is_move	= true;
					this.obj_wig.vec_move = new Vector3( 0f,5f,14.7f * TimeManager.DeltaTime * ( -10f ) );
					this.obj_wig.transform.parent = this.transform.parent;
				}
			}
		}
	}

	public void SetRot( bool _is_default = false )
	{
		if ( _is_default )
		{
			this.obj_main_char_anim.transform.SetLocalEulerAnglesY( 90f );
		}
		else
		{
			// Saito's main character faces 0 and its partner 180, while Takashi's are reversed, so
			// the two always face each other.
			float _y = 0f;
			switch ( this.current_char )
			{
			case Character.Saito:
				_y = ( this.is_sub_char == false ) ? 0f : 180f;
				break;
			case Character.Takashi:
				_y = ( this.is_sub_char == false ) ? 180f : 0f;
				break;
			}
			this.obj_main_char_anim.transform.SetLocalEulerAnglesY( _y );
		}

		// Forwarded whenever a partner is linked, whether or not is_sub_char is set.
		if ( this.sub_char_anim != null )
		{
			this.sub_char_anim.SetRot( _is_default );
		}
	}

	void Awake()
	{
		this.list_pair_pose_key		= new List<string>();
		this.list_face_param		= new List<CharacterAnim.Param>();
		this.list_pose_idx			= new List<int>();
	}

	void Start()
	{
		// Gives every applause or rejoice clip a random cheer clip, once, when the object starts.
		var _override_controller				= new AnimatorOverrideController();
		_override_controller.runtimeAnimatorController	= this.animator.runtimeAnimatorController;
		var _clips					= _override_controller.clips;
		for ( int i = 0; i < _override_controller.clips.Length; i++ )
		{
			if ( _override_controller.clips [i].originalClip.name.IndexOf ("applause") >= 0 || _override_controller.clips [i].originalClip.name.IndexOf ("rejoice") >= 0 )
			{
				_clips [i].overrideClip = this.array_cheer_anim [UnityEngine.Random.Range ( 0, this.array_cheer_anim.Length ) ];
			}

		}
		
		_override_controller.clips						= _clips;
		this.animator.runtimeAnimatorController			= _override_controller;
	}
}
