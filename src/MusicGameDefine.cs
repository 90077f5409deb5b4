/*
 * Plain data holders and enums for the music game's camera work, timed effects, appeal-technique
 * objects and character setup; none of the nested types has methods. Definition classes such as
 * CameraEffect, AppealWazaUIObj and AppealWaza3DObj describe what to spawn, where, and at which
 * create and delete times. The matching Watch classes pair a created GameObject with timing
 * fields, so whoever updates them can compare elapsed or current time against those limits.
 * CameraData aggregates lists of CameraEffect and CameraAnim, and GameCharaData aggregates
 * InstrumentData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MusicGameDefine
{
	public class CameraData
	{
		public string ID;
		public Vector3 pos;
		public Vector3 angle;
		
		/// <summary>
		/// These defaults apply whenever a CameraData is built without explicit values: speed 3,
		/// view 60 and target -1 rather than 0.
		/// </summary>
		public float speed = 3;
		public float view = 60;	//カメラバックの画面の見る範囲(初期60)
		public int target = -1;
		/// <summary>
		/// Both lists are created inline, so callers can Add to them right away without a null
		/// check.
		/// </summary>
		public List<CameraEffect> cameffect = new List<CameraEffect>();
		public List<CameraAnim> camanim = new List<CameraAnim>();
		
		/// <summary>
		/// AnimationCurve.Linear(0,0,1,1) returns its input unchanged over 0..1 (evaluating 0.5
		/// gives 0.5), so the default correction has no effect.
		/// </summary>
		public AnimationCurve PosCoefficient = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);	/// カメラ位置補正用の係数
		/// <summary>
		/// Each default shake curve rises linearly from 0 at time 0 to 10 at time 1, so evaluating
		/// at 0.25 yields 2.5.
		/// </summary>
		public AnimationCurve CameraShakePosX = AnimationCurve.Linear(0f, 0f, 1f, 10f);		///< カメラにかかる揺れ（X座標）
		public AnimationCurve CameraShakePosY = AnimationCurve.Linear(0f, 0f, 1f, 10f);		///< カメラにかかる揺れ（Y座標）
		public AnimationCurve CameraShakePosZ = AnimationCurve.Linear(0f, 0f, 1f, 10f);		///< カメラにかかる揺れ（Z座標）
	}
	
	public class CameraEffect
	{
		/// エフェクトのパス
		public string  effct_path;
		/// 座標
		public Vector3 effect_pos;
		/// 角度
		public Vector3 effect_angle;
		/// スケール
		public Vector3 effect_scale;
		/// カメラの親が何番目の子か
		public int     effect_child_number;
		/// 親の名前
		public string  effect_child_name;
		/// エフェクトを生成するタイミング
		public float   effect_borntime;
		/// 生存時間
		public float   effect_lifetime;
	}
	
	public class CameraAnim
	{
		/// アニメ親の子要素か、Root直下か
		public int    anim_number;
		/// アニメのキャラ
		public Animator anim_chara;
		/// アニメの楽器
		public Animator anim_gakki;
		/// アニメの名前
		public string anim_name;
		/// アニメを再生するタイミング
		public float  anim_borntime;
	}
	
	
	public class EffectWatch
	{
		public GameObject effect;
		/// 生存時間
		public float      life_time;
		/// 経過時間
		public float      elapsed_time;
	}
	
	public class AppealWazaUIObj
	{
		public string ObjName;
		public string Path;
		public string ParentCanvasName;
		public Vector3 Pos;
		public Vector3 Angle;
		public Vector3 Scale;
		public float CreateTime;
		public float DeleteTime;
		}
	/// <summary>
	/// Runtime counterpart of AppealWazaUIObj: it keeps the created object with its create and
	/// delete times and a CurrentTime counter.
	/// </summary>
	public class AppealWazaUIObjWatch
	{
		public GameObject Obj;
		public float CreateTime;
		public float DeleteTime;
		public float CurrentTime;
		}
	
	public class AppealWaza3DObj
	{
		public string ObjName;
		public string Path;
		public ParentObjct ParentObj;
		public string ParentBoneName;
		public Vector3 Pos;
		public Vector3 Angle;
		public Vector3 Scale;
		public float CreateTime;
		public float DeleteTime;
	}
	/// <summary>
	/// Runtime counterpart of AppealWaza3DObj, with the same timing fields plus a reference to the
	/// effect's play-time component.
	/// </summary>
	public class AppealWaza3DObjWatch
	{
		public GameObject Obj;
		public float CreateTime;
		public float DeleteTime;
		public float CurrentTime;
		/// <summary>
		/// エフェクト再生時間調整用組み込みコンポーネント
		/// </summary>
		public EffectPlayTimeFix PlayTimeFixController;
	}
	
	public class GameCharaData
	{
		public int YoukaiID;							///< ゲーム内での妖怪ID
		public string YoukaiName;						///< 妖怪名
		public string YoukaiModelPath;					///< 妖怪のモデルパス
		public string AppealStagePath;					///< アッピールステージのパス
		public string AppealWazaPath;					///< アッピール技のパス
		public string WazaNamePath;						///< 技名のパス
		public string WheelIconPath;					///< ルーレットのアイコンのパス
		public int CharaSize;							///< キャラに適用するサイズ補正
		public Vector3 AttackScale;						///< LIVEパートの妖怪、楽器の大きさ
		public AttackModeDefine.MusicImpactType MusicImpact;	///< リズムによるキャラの跳ね方
		public float MusicImpactAddPosY;				///< リズムに合わせて上下に跳ねる距離
		public float MusicImpactAddPosZ;				///< リズムに合わせて前後に跳ねる距離
		public GameObject Waist;							///< 跳ね返りの趣向のオブジェ
		public int YoukaiModelId;						///< ゲーム内での妖怪モデルID
		public List<InstrumentData> InstrumentList = new List<InstrumentData>();
	}
	
	public class InstrumentData
	{
		public string ModelPath;			///< 楽器のモデルパス
		public string AnimatorControllerPath;	///< 楽器のアニメーターコントローラーのパス
	}
	
	/// <summary>
	/// 属性
	/// </summary>
	public enum Attribute
	{
		Lovery,	///< らぶりー
		Cool,	///< くーる
		Wild,	///< わいるど
	}
	
	/// <summary>
	/// Slots run from Left (0) to Right (4); Max equals 5, the slot count, and can serve as an
	/// array length.
	/// </summary>
	public enum LiveYoukaiPositionIndex
	{
		Left = 0,
		LeftCenter,
		Center,
		RightCenter,
		Right,
		Max,
	}
	
	/// <summary>
	/// Same five slots but numbered from the right, so Right is 0 here, while Left is 0 in
	/// LiveYoukaiPositionIndex; a direct cast between the two enums swaps sides.
	/// </summary>
	public enum AttackYoukaiPositionIndex
	{
		Right = 0,
		RightCenter,
		Center,
		LeftCenter,
		Left,
		Max,
	}
	
	
	/// <summary>
	/// Selects which object an AppealWaza3DObj is attached to; None is 0, the value of an unset
	/// field.
	/// </summary>
	public enum ParentObjct
	{
		None = 0,
		Youkai,
		Instrument,
		Camera,
		Field,
	}	
}
