// The start program: it plays the part of the Unity player around the game's scripts and no more. It points the
// engine stand-in's folders at the repo's Assets/ and at the save folder, answers each scene load by creating the
// scene's root controller (scene files are not written) and, for Title, the managers that scene holds, with what the
// scene files would give their serialized fields beyond the engine's plainest filling, loads Title (or the scene its
// argument names, as the Unity editor plays one) and runs frames until the game quits.
// A player's tap is a line on standard input, "Class.Method [argument]": it calls that method on the active component
// of that class, as the button wired to it would (an event system's handler, such as OnPointerClick, with the pointer's
// event data); "drag From To" drags one named object onto another;
// "KeyCode.Name [frames]" holds that key. A line may start with the frames the player waits after the tap before.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>Scene name → the root controller its scene file would hold.</summary>
	public static readonly Dictionary<string, Type> SceneControllers = new Dictionary<string, Type>
	{
		{ "Title", typeof(TitleController) },
		{ "Home", typeof(HomeController) },
		{ "StageSelect", typeof(StageSelectController) },
		{ "AreaSelect", typeof(AreaSelectController) },
		{ "MusicSelect", typeof(MusicSelectController) },
		{ "MusicCollection", typeof(MusicCollectionController) },
		{ "UnitSelect", typeof(UnitSelectControllerNew) },
		{ "UnitFormation", typeof(UnitFormationController) },
		{ "ArtistYoukaiSelect", typeof(ArtistYoukaiSelectController) },
		{ "ArtistYoukaiCatalog", typeof(ArtistYoukaiCatalogController) },
		{ "MedalYoukaiCatalog", typeof(MedalYoukaiCatalogController) },
		{ "LiveRhythm", typeof(Live) },
		{ "LiveBattle", typeof(Live) },
		{ "LiveResult", typeof(LiveResultController) },
		{ "Mission", typeof(MissionController) },
		{ "Option", typeof(OptionController) },
		{ "Timing", typeof(TimingController) },
		{ "Shop", typeof(ShopController) },
		{ "MusicShop", typeof(ShopController) },
		{ "LastBoss", typeof(LastBossSceneController) },
		{ "TestMenu", typeof(TestMenu) },
		{ "ModelViewerApk", typeof(ModelViewerApk) },
		{ "ScriptViewer", typeof(ScriptViewer) },
		{ "MusicImpactViewer", typeof(SceneMusicImpactViewer) },
		{ "MusicDataEditor", typeof(SceneMusicDataEditor) },
		{ "ScriptViewer_base", typeof(ScriptViewer_base) },
		{ "TestResult", typeof(TestResult) },
		{ "ModelViewer", typeof(ModelViewer) },
		{ "Adx2ManagerTest", typeof(Adx2ManagerTest) },
		{ "AssetBundleTest", typeof(AssetBundleTest) },
		{ "testStageAudYoukai", typeof(testStageAudYoukai) },
		{ "ArtistCardEditor", typeof(ArtistCardEditorController) },
	};

	/// <summary>Scene name → the managers with serialized references that its scene file would hold and no code
	/// loads (Singleton keeps them across scenes); made before the root controller, each only once.</summary>
	public static readonly Dictionary<string, Type[]> SceneManagers = new Dictionary<string, Type[]>
	{
		{ "Title", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
		{ "TestResult", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
		{ "ScriptViewer_base", new[] { typeof(GameSceneManager), typeof(Loading), typeof(HeaderManager) } },
		{ "LiveRhythm", new[] { typeof(HeaderManager) } },
		{ "LiveBattle", new[] { typeof(HeaderManager) } },
	};

	/// <summary>Scene name → the objects its scene file holds that the code finds by name and no field names, each
	/// "Name [Class ...]": a root object of that name with those components; made before the root controller.</summary>
	public static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
	{
		{ "MusicDataEditor", new[] { "Canvas TapButtonInfo", "00_Easy", "10_Normal", "20_Hard" } },
	};

	/// <summary>Class.field → what the scene file gives that serialized field beyond the plainest filling: "hidden"
	/// (the object starts inactive, in a prefab too; class names after it are on that object as well), a number (that
	/// many entries in a list or array, each a child named after the field and its index, with the class names that
	/// follow the number as the components on each, or for art a blank placeholder so named), class names (the
	/// components on a GameObject, or on a component field's object; for a list of objects, one entry for each, a child
	/// carrying it), "=Class.field" (the object that field of the enclosing component names too, see
	/// SharedSceneObject), "min..max" (a slider's range), numbers (a list or array of numbers), texts with "|" between
	/// them (an array of texts), "in Name" (the field's object under a child of that name), "this.member" (what the
	/// component's own members on that path already hold; several such paths, an array of what each holds; see
	/// HeldSceneObject), "none" (left unassigned), "self" (the component of that type on the same object), "apart" (a
	/// component on an object of its own at the scene's root, which stays shown when this one is hidden), "children" (a
	/// list of the components of its kind on the object's children, as a prefab's "/Name Class" lines make them) or the
	/// value of a plain field (a number, a text, an enum by name; "index", the entry's own index in the list that holds
	/// it). "Prefab/Class.field" is what that prefab file gives, before the plain key, and "Prefab/Object/Class.field"
	/// what it gives the component on its object of that name (one of several alike), before that. A root controller's
	/// class alone → the components beside it on its object. Among class names: "/Name", an empty child so named;
	/// "hidden", the object starts inactive; "tag=Tag", the object's tag.</summary>
	public static readonly Dictionary<string, string> SceneFields = new Dictionary<string, string>
	{
		{ "GameSceneManager.FadeTime", "0.5" },
		{ "TitleController.Level5IDStatusList", "3" },
		{ "TitleController.Level5IDButton", "Button UIButtonClickMotion" },
		{ "TitleSaveDataController.SaveDataDialogBase", "hidden" },
		{ "TitleSaveDataController.DeleteButton", "Image Button UIButtonClickMotion UIButtonClickSound" },
		{ "TitleSaveDataListController.ListItems", "3 TitleSaveDataListItemUIView" },
		{ "Level5IDLinkController.DialogBases", "6" },
		{ "Level5IDLinkController.TitleTexts", "6" },
		{ "Level5IDLinkController.ConfirmUIController", "Level5IDLinkListItemUIController Level5IDLinkListItemUIView" },
		{ "Level5IDLinkListItemUIView.SaveDataOnList", "3" },
		{ "Level5IDLinkListItemUIView.SaveDataOffList", "3" },
		{ "Level5IDLinkListItemUIView.NameList", "3" },
		{ "Level5IDLinkListItemUIView.TimeTextList", "3" },
		{ "Level5IDLinkListItemUIView.CardControllers", "3" },
		{ "HomeYoukaiController.YoukaiSmallSizeTransFormList", "5" },
		{ "HomeYoukaiController.YoukaiMediumSizeTransFormList", "5" },
		{ "HomeYoukaiController.YoukaiLargeSizeTransFormList", "5" },
		{ "HomeController.DebugStagePanel", "hidden" },
		{ "HomeController.DebugLevelPanel", "hidden" },
		{ "HomeController.DebugYokaiMedalSelectionPanel", "hidden" },
		{ "HomeController.DebugMusicResultSelectionPanel", "hidden" },
		{ "HomeController.ClearTimes", "3" },
		// each area's map shows its own area's stages of these, one icon, road and effect a stage
		{ "StageSelectPrefabBase.CurrentStageIDs", "101 102 103 104 201 202 301 302 401 402 501 502 601 602 701 702 801 813 823" },
		{ "StageSelectArea01/StageSelectPrefabBase.StageIcons", "4" },
		{ "StageSelectArea01/StageSelectPrefabBase.StageRoads", "4" },
		{ "StageSelectArea01/StageSelectPrefabBase.StageEffects", "4" },
		{ "StageSelectArea02/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea02/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea02/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea03/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea03/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea03/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea04/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea04/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea04/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea05/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea05/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea05/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea06/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea06/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea06/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea07/StageSelectPrefabBase.StageIcons", "2" },
		{ "StageSelectArea07/StageSelectPrefabBase.StageRoads", "2" },
		{ "StageSelectArea07/StageSelectPrefabBase.StageEffects", "2" },
		{ "StageSelectArea08/StageSelectPrefabBase.StageIcons", "3" },
		{ "StageSelectArea08/StageSelectPrefabBase.StageRoads", "3" },
		{ "StageSelectArea08/StageSelectPrefabBase.StageEffects", "3" },
		{ "StageSelectArea08GameClearVer/StageSelectPrefabBase.StageIcons", "3" },
		{ "StageSelectArea08GameClearVer/StageSelectPrefabBase.StageRoads", "3" },
		{ "StageSelectArea08GameClearVer/StageSelectPrefabBase.StageEffects", "3" },
		{ "StageSelectIconController.StageNumber", "StageSelectAchieveController" },
		{ "StageSelectAchieveController.ImageStageNumList", "2" },
		{ "StageSelectAchieveController.StageTypeObjList", "3" },
		{ "StageSelectAchieveController.StageAchieveMaskList", "3" },
		{ "StageSelectDetailController.AudienceYoukaiCenterList", "4" },
		{ "StageSelectDetailController.AudienceYoukaiLeftList", "4" },
		{ "StageSelectDetailController.AudienceYoukaiRightList", "4" },
		{ "StageSelectDetailController.GlassButtonList", "4" },
		{ "StageSelectDetailController.GlassButtonMotionList", "4" },
		{ "StageSelectDetailController.EnemyInfoPanelPosList", "4" },
		{ "StageSelectEnemyInfoController.FavoriteInstrumentList", "7" },
		{ "StageSelectEnemyInfoController.FavoriteArtistYoukaiList", "3" },
		{ "EnemyInfoArtistYoukaiCardController.AttributeIconObjects", "3" },
		{ "EnemyInfoArtistYoukaiCardController.AttributeBgObjects", "3" },
		{ "EnemyInfoArtistYoukaiCardController.AttributeFrameObjects", "3" },
		{ "EnemyInfoArtistYoukaiCardController.InstrumentIconObjects", "7" },
		{ "EnemyInfoArtistYoukaiCardController.InstrumentIconRarityBgObjects", "4" },
		{ "EnemyInfoArtistYoukaiCardController.RarityFrameObjects", "4" },
		{ "StageAchieveDialogController.StageAchieveMaskList", "3" },
		{ "StageAchieveDialogController.AchieveTextList", "3" },
		{ "ScriptViewer.TextButtonScenario", "8" },
		{ "TestMenu.SelectCharaName", "5" },
		{ "TestMenu.TextButtonMusic", "3" },
		{ "ModelViewerApk.Mode", "2" },
		{ "SceneMusicImpactViewer.StageAudienceYoukais", "3 MaterialColorController CapsuleCollider" },
		{ "SceneMusicImpactViewer.AudienceYoukais", "3 Animator /output" },
		{ "DialogInputNickName.OkButton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "DialogSelectSexView.OkButton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "ScenarioSelectYoukaiWindowController.SelectUIList", "3" },
		{ "ScenarioSelectYoukaiWindowController.DecisionButton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "HeaderStatus.MenuButton", "MenuButtonController Button" },
		{ "HeaderManager.MenuControlelr", "this.HeaderControlelr.MenuButton" },
		{ "MenuButtonController.MenuPlaneTransform", "this.transform.parent" },
		{ "MenuPadController.MenuPlaneObj", "MenuPadListController Animator MenuPadAnimatorController" },
		{ "MenuPadController.MenuListController", "this.MenuPlaneObj" },
		{ "MenuPadController.MenuAnimators", "this.MenuPlaneObj" },
		{ "MenuPadListController.MenuPadItemUIControllerList", "9 MenuPadItemUIView Image Button UIButtonClickMotion Animator" },
		{ "MenuPadListController.CloseButton", "Button UIButtonClickMotion" },
		{ "MenuPadListController.HintMarks", "5 Image" },
		{ "MenuPadListController.HintMarkIcons", "5" },
		{ "MissionController.AllGetbutton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "MissionListController.MissionItemUIList", "4" },
		{ "MissionListController.HintMarkList", "5" },
		{ "YoukaiGetAnimationController.GetYoukaiController", "hidden Canvas" },
		{ "YoukaiGetAnimationController.GetMedalController", "hidden Canvas" },
		{ "YoukaiGetAnimationController.YokaiGetEffectCanvas", "this.GetYoukaiController" },
		{ "YoukaiGetAnimationController.MedalGetEffectCanvas", "this.GetMedalController" },
		{ "MissionGetYoukaiController.AttributeIconObjects", "3" },
		{ "MissionGetYoukaiController.InstrumentIconRarityBgObjects", "4" },
		{ "MissionGetYoukaiController.InstrumentIconObjects", "7" },
		{ "MissionGetYoukaiController.AttributeBgObjects", "3" },
		{ "MissionGetYoukaiController.AttributeFrameObjects", "3" },
		{ "MissionGetYoukaiController.RarityFrameObjects", "4" },
		{ "DialogMissionDescriptionProView.Panel", "4" },
		{ "DialogMissionDescriptionProView.MusicDifficultyImageRefList", "3" },
		{ "DialogMissionDescriptionProView.MusicDifficultyImageList", "2" },
		{ "Canvas_GetItem/SerifWindowController.YesButton", "none" },
		{ "Canvas_GetItem/SerifWindowController.NoButton", "none" },
		// the script player: its six message windows, each with its animator beside it (the close state's end event goes
		// on), yes and no buttons on the confirm and notice windows only; the speech pictures' two places, the
		// background's space masks, the picture layers' two images and fades, the tutorial masks; the picture-book pages
		{ "ScenarioController/BaseScriptController.SerifWindowNormalController", "Animator SerifWindowController" },
		{ "ScenarioController/BaseScriptController.SerifWindowConfirmController", "Animator SerifWindowController" },
		{ "ScenarioController/BaseScriptController.SerifWindowNoticeController", "Animator SerifWindowController" },
		{ "ScenarioController/BaseScriptController.SystemMessageWindowNormalController", "Animator SerifWindowController" },
		{ "ScenarioController/BaseScriptController.SystemMessageWindowConfirmController", "Animator SerifWindowController" },
		{ "ScenarioController/BaseScriptController.SystemMessageWindowNoticeController", "Animator SerifWindowController" },
		{ "ScenarioController/SerifWindowController.WindowAnim", "self" },
		{ "ScenarioController/SerifWindowController.YesButton", "none" },
		{ "ScenarioController/SerifWindowController.NoButton", "none" },
		{ "ScenarioController/SerifWindowConfirmController/SerifWindowController.YesButton", "Button UIButtonClickSound" },
		{ "ScenarioController/SerifWindowConfirmController/SerifWindowController.NoButton", "Button UIButtonClickSound" },
		{ "ScenarioController/SystemMessageWindowConfirmController/SerifWindowController.YesButton", "Button UIButtonClickSound" },
		{ "ScenarioController/SystemMessageWindowConfirmController/SerifWindowController.NoButton", "Button UIButtonClickSound" },
		{ "ScenarioController/SerifWindowNoticeController/SerifWindowController.YesButton", "Button UIButtonClickSound" },
		{ "ScenarioController/SystemMessageWindowNoticeController/SerifWindowController.YesButton", "Button UIButtonClickSound" },
		{ "ScenarioController/BaseScriptController.SerifCharaImages", "2" },
		{ "ScenarioController/BaseScriptController.BackMaskSpaceImages", "2" },
		{ "ScenarioController/BaseScriptController.CharaImageObjects", "2" },
		{ "ScenarioController/BaseScriptController.CharaImages", "2" },
		{ "ScenarioController/BaseScriptController.CharaFadeImageObjects", "2" },
		{ "ScenarioController/BaseScriptController.CharaFadeImages", "2" },
		{ "ScenarioController/BaseScriptController.TutorialRoot", "hidden" },
		{ "ScenarioController/BaseScriptController.TutorialMaskImages", "1 hidden" },
		{ "TutorialImageDescriptionObject/TutorialImageDescription.ObjectAnimator", "self" },
		{ "TutorialImageDescriptionObject/TutorialImageDescription.RootObject", "hidden" },
		{ "ShopController.ShopScrollContent", "ScrollRect" },
		{ "ShopYoukaiView.DefaultYoukaiTransformList", "4" },
		{ "MusicGetDialogController.MusicTextList", "1" },
		{ "ShopListItemUIController.MusicView", "this.gameObject" },
		{ "ShopListItemUIController.ListenView", "this.gameObject" },
		{ "ShopListItemUIController.YoukaiView", "this.gameObject" },
		{ "ShopListItemUIController.ItemView", "this.gameObject" },
		{ "MusicCollectionListController.UIControllerList", "7 MusicCollectionListItemUIView" },
		{ "MusicCollectionListController.DetailButton", "Button Image UIButtonClickMotion UIButtonClickSound" },
		{ "MusicCollectionListController.SortStatusObjects", "3" },
		{ "MusicCollectionListController.JacketButtonTexts", "7" },
		{ "MusicCollectionListItemUIView.SelcetPanels", "2" },
		{ "MusicCollectionListItemUIView.DiffcultyNotes", "3" },
		{ "MusicSelectListController.JacketPanelList", "3" },
		{ "MusicSelectListController.EasyJacketObjList", "7" },
		{ "MusicSelectListController.NormalJacketObjList", "7" },
		{ "MusicSelectListController.HardJacketObjList", "7" },
		{ "MusicSelectListController.DownloadMessageObjs", "1" },
		{ "MusicSelectListUIController.EasyItemUIViewList", "7" },
		{ "MusicSelectListUIController.NormalItemUIViewList", "7" },
		{ "MusicSelectListUIController.HardItemUIViewList", "7" },
		{ "MusicSelectListUIController.TitleImageList", "2" },
		{ "MusicSelectListUIController.SingerTextList", "2" },
		{ "MusicSelectListUIController.LyristTextList", "2" },
		{ "MusicSelectListUIController.ComposerTextList", "2" },
		{ "MusicSelectListUIController.PlaneList", "2" },
		{ "MusicSelectListUIController.SortStatusObjects", "3" },
		{ "MusicSelectListUIController.ScoreRankImageList", "5" },
		{ "MusicSelectListUIController.ComboRankImageList", "5" },
		{ "MusicSelectListUIController.ClearRankImageList", "5" },
		{ "MusicSelectListUIController.DifficultyIconList", "3" },
		{ "MusicSelectListUIController.LockIconList", "3" },
		{ "MusicSelectListUIController.DifficultyIconMaskList", "3 Button UIButtonClickMotion UIButtonClickSound" },
		{ "MusicSelectListUIController.HardDifficultyButton", "Button UIButtonClickMotion UIButtonClickSound" },
		{ "HeaderStatus.TitleObjects", "3" },
		{ "SceneCommonUIController.CommonBackButton", "Image Button UIButtonClickMotion UIButtonClickSound" },
		{ "ArtistYoukaiCatalogController.CommonUIController", "apart" },
		{ "ArtistYoukaiCatalogController.InformationController", "apart" },
		{ "ArtistYoukaiCatalogController.SortKeyIconList", "7" },
		{ "ArtistYoukaiCatalogController.SortByIconList", "14" },
		{ "ArtistYoukaiCatalogView.LevelCounters", "3" },
		{ "ArtistYoukaiCatalogView.PerformanceCounters", "4" },
		{ "ArtistYoukaiCatalogView.TechniqueCounters", "4" },
		{ "ArtistYoukaiCatalogView.HpCounters", "4" },
		{ "ArtistYoukaiCatalogView.YoukaiTotalCounters", "3" },
		{ "ArtistYoukaiCatalogView.CounterSprites", "10" },
		{ "ArtistYoukaiCatalogView.DetailButton", "Button UIButtonClickSound" },
		{ "ArtistYoukaiCatalogUIListController.IconList", "15" },
		{ "ArtistYoukaiSortController.SortKeyButtonMasks", "7" },
		{ "ArtistYoukaiSortController.SortByButtonMasks", "2" },
		{ "ArtistYoukaiFilterController.FilterAttributeIconMasks", "3" },
		{ "ArtistYoukaiFilterController.FilterInstrumentIconMasks", "7" },
		{ "ItemCatalogController.DecisionButton", "Button UIButtonClickMotion" },
		{ "ItemCatalogController.ItemListPosList", "8" },
		{ "ItemCatalogExpView.MaxLevelNumberList", "2" },
		{ "ItemCatalogExpView.ParamterCountList", "6" },
		{ "ItemCatalogExpView.PredictionParamterCountBaseList", "6" },
		{ "ItemCatalogExpView.PredictionParamterCountList", "6" },
		{ "ItemCatalogExpView.StockExpBallCountTextList", "4" },
		{ "ItemCatalogExpView.SelectedExpBallCountTextList", "4" },
		{ "ItemCatalogExpController.PlusButtonList", "4" },
		{ "ItemCatalogExpController.MinusButtonList", "4" },
		{ "ItemCatalogExpController.SelectAllButtonList", "4 Image UIButtonClickSound" },
		{ "ItemCatalogExpController.SelectAllButtonTextImageList", "4" },
		{ "ItemCatalogExpController.ResetButtonList", "4 Image UIButtonClickSound" },
		{ "ItemCatalogExpController.ResetButtonTextImageList", "4" },
		{ "ItemCatalogSkillUpUIController.CurrentSkillMaxLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.CurrentSkillLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.AfterSkillMaxLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.AfterSkillLevelNumberList", "2" },
		{ "ItemCatalogSkillUpUIController.ItemCountList", "2" },
		{ "ItemCatalogSkillUpUIController.ItemNameTextList", "2" },
		{ "ItemCatalogSkillUpUIController.AppealSkillDescriptionText", "2" },
		{ "ItemCatalogSkillUpUIController.BeforeCostObjcts", "5" },
		{ "ItemCatalogSkillUpUIController.BeforeCostAnimators", "5" },
		{ "ItemCatalogSkillUpUIController.AfterCostObjects", "5" },
		{ "ItemCatalogSkillUpUIController.LevelUpObjcts", "2" },
		{ "ItemCatalogSkillUpUIController.SkillUpUIPanel", "2" },
		{ "ItemCatalogSkillUpUIController.SkillUpUiPanelAnimators", "2" },
		{ "ItemCatalogSkillUpUIController.UseButtonList", "2 UIButtonClickMotion UIButtonClickSound" },
		{ "DialogItemCatalogWindowController.MessagePanelList", "3" },
		{ "DialogItemCatalogWindowView.DialogMessageTextList", "3" },
		{ "MedalYoukaiCatalogView.TribeImages", "9" },
		{ "MedalYoukaiCatalogView.RankImages", "6" },
		{ "MedalYoukaiCatalogUIListController.IconList", "12" },
		{ "MedalYoukaiCardTapEvent.MedalYoukaiView", "self" },
		{ "MedalYoukaiCatalogMedalUIView.MedalObj", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.SelectMask", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.NewObj", "hidden" },
		{ "MedalYoukaiCatalogMedalUIView.MedalNoSprites", "12" },
		{ "MedalYoukaiCatalogPageJumpController.TapOffButtonObjects", "9" },
		{ "MedalYoukaiCatalogPageJumpController.TapOnButtonObjects", "9" },
		{ "ArtistYoukaiInformationView.LevelCounters", "3" },
		{ "ArtistYoukaiInformationView.MaxLevelCounters", "3" },
		{ "ArtistYoukaiInformationView.PerformanceCounters", "4" },
		{ "ArtistYoukaiInformationView.TechniqueCounters", "4" },
		{ "ArtistYoukaiInformationView.HpCounters", "4" },
		{ "ArtistYoukaiInformationView.AgilityCounters", "4" },
		{ "ArtistYoukaiInformationView.DefenceCounters", "4" },
		{ "ArtistYoukaiInformationView.CounterSprites", "10" },
		{ "ArtistYoukaiInformationView.AttributeIconObjects", "3" },
		{ "ArtistYoukaiInformationView.InstrumentIconRarityBgObjects", "4" },
		{ "ArtistYoukaiInformationView.InstrumentIconObjects", "7" },
		{ "ArtistYoukaiInformationView.WazaSouls", "5" },
		{ "ArtistYoukaiInformationView.InstrumentSelectButtonControllers", "4" },
		{ "ArtistYoukaiCardTapEvent.ArtistCard", "self" },
		{ "ArtistYoukaiCatalogController/ArtistYoukaiCardController.ArtistYoukaiTouchCntroller", "apart" },
		{ "ArtistYoukaiCardController.AttributeIconObjects", "3" },
		{ "ArtistYoukaiCardController.InstrumentIconRarityBgObjects", "4" },
		{ "ArtistYoukaiCardController.InstrumentIconObjects", "7" },
		{ "ArtistYoukaiCardController.LevelTextControllerList", "3" },
		{ "ArtistYoukaiCardController.LovelyBaseObjcts", "4" },
		{ "ArtistYoukaiCardController.CoolBaseObjects", "4" },
		{ "ArtistYoukaiCardController.WildBaseObjects", "4" },
		{ "ArtistYoukaiCardController.SplashObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeBgObjects", "3" },
		{ "ArtistYoukaiCardController.AttributeFrameObjects", "3" },
		{ "ArtistYoukaiCardController.RarityFrameObjects", "4" },
		{ "ArtistYoukaiCardController.MusicAttributeEffectObjectList", "3" },
		{ "MusicDetailUIController.AttributeImeagList", "3" },
		{ "MusicDetailUIController.InstrumentIdIconList", "3" },
		{ "MusicDetailUIController.InstrumentIdIconImageList", "7" },
		{ "MusicDetailUIController.ViewList", "3" },
		{ "MusicDetailUIController.DifficultyButtonList", "3" },
		{ "MusicDetailUIController.DifficultyButtonBaseList", "3 Button UIButtonClickMotion UIButtonClickSound" },
		{ "MusicDetailListItemUIView.RankScoreCounterTextList", "4" },
		{ "MusicDetailListItemUIView.RankOffItemList", "4" },
		{ "MusicDetailListItemUIView.RankOnItemList", "4" },
		{ "MusicDetailListItemUIView.RewardItemImageList", "4" },
		{ "MusicDetailListItemUIView.RewardItemCounterList", "4" },
		{ "DialogMusicDetailRankInfoS.DetailList", "3 hidden" },
		{ "DialogMusicDetailRankInfoS.ValueTextBox", "3" },
		{ "DialogMusicDetailRankInfoM.RootPanel", "2 hidden" },
		{ "DialogMusicDetailRankInfoM.MusicDifficultyImageRefList", "3" },
		{ "DialogMusicDetailRankInfoM.DetailList", "3 hidden" },
		{ "DialogMusicDetailRankInfoM.ValueTextBox", "3" },
		{ "DialogMusicDetailRankInfoM.MusicDifficultyImageList", "2 hidden" },
		{ "DialogMusicDetailRankInfoM.MultipleMusicTitleImageList", "2" },
		{ "DialogMusicDetailRankInfoM.MultipleMusicDifficultyImageList1", "2 hidden" },
		{ "DialogMusicDetailRankInfoM.MultipleMusicDifficultyImageList2", "2 hidden" },
		{ "UnitSelectControllerNew.UnitSelectNormalControllerObject", "UnitSelectNormalController" },
		{ "UnitSelectControllerNew.UnitSelectEnsouControllerObject", "UnitSelectEnsouController" },
		{ "UnitSelectNormalController.SelectListItemList", "5" },
		{ "UnitSelectNormalController.PageOnImageObject", "5" },
		{ "UnitSelectEnsouController.SelectListItemList", "5" },
		{ "UnitSelectEnsouController.PageOnImageObject", "5" },
		{ "UnitSelectControllerNew.UnitSelectLiveBattleControllerObject", "UnitSelectLiveBattleController" },
		{ "UnitSelectControllerNew.CurrentStageSelectAchieveController", "StageSelectAchieveController" },
		{ "UnitSelectLiveBattleController.SelectListItemList", "5" },
		{ "UnitSelectLiveBattleController.PageOnImageObject", "5" },
		{ "UnitSelectLiveBattleController.GuestYoukaiImageList", "3" },
		{ "UnitSelectLiveBattleController.GuestYoukaiImageBgObjectCenter", "2" },
		{ "UnitSelectLiveBattleController.GuestYoukaiImageBgObjectLeft", "2" },
		{ "UnitSelectLiveBattleController.GuestYoukaiImageBgObjectRight", "2" },
		{ "UnitSelectLiveBattleController.GuestYoukaiInstrumentImageObjectListCenter", "7" },
		{ "UnitSelectLiveBattleController.GuestYoukaiInstrumentImageObjectListLeft", "7" },
		{ "UnitSelectLiveBattleController.GuestYoukaiInstrumentImageObjectListRight", "7" },
		{ "UnitSelectLiveBattleController.GuestYoukaiFavoriteEffectList", "3" },
		{ "UnitSelectLiveBattleController.GuestYoukaiFavoriteBgList", "3" },
		{ "UnitSelectListItem.HpNumberImageList", "5" },
		{ "UnitSelectListItem.PerformanceNumberImageList", "5" },
		{ "UnitSelectListItem.TechnicNumberImageList", "5" },
		{ "UnitSelectListItem.YoukaiCardPositions", "5" },
		{ "UnitSelectListItem.SpriteUnitNumbers", "6" },
		{ "UnitMusicDetailComponent.DifficultyImageList", "3" },
		{ "UnitMusicDetailComponent.MusicAttributeImageList", "3" },
		{ "UnitMusicDetailComponent.MusicAttributeEffectObject", "3" },
		{ "UnitMusicDetailComponent.RecommendInstrumentImageList1", "7" },
		{ "cScrollRectSnapController.m_ScrollContent", "=UnitSelectNormalController.SelectListItemList =UnitSelectEnsouController.SelectListItemList =UnitSelectLiveBattleController.SelectListItemList =UnitFormationController.YoukaiIconPanelScrollContent =ArtistYoukaiCatalogController.ScrollContent =MedalYoukaiCatalogController.ScrollContent" },
		{ "cScrollRectSnapController.m_PrevButtonObject", "Button UIButtonClickMotion" },
		{ "cScrollRectSnapController.m_NextButtonObject", "Button UIButtonClickMotion" },
		{ "UnitFormationController.UnitSelectPageIconObjectList", "5" },
		{ "UnitFormationController.UnitSelectPageNumberObjectList", "5" },
		{ "UnitFormationController.HpNumberImageList", "5" },
		{ "UnitFormationController.PerformanceNumberImageList", "5" },
		{ "UnitFormationController.TechnicNumberImageList", "5" },
		{ "UnitFormationController.UnitYoukaiIconComponentList", "5 ArtistYoukaiCardTapEvent" },
		{ "UnitFormationController.UnitDragDropObjectList", "5 YapUnitFormationDragObject YapUnitFormationDropObject" },
		{ "UnitFormationController.UnitYoukaiNameImageList", "5" },
		{ "UnitFormationController.UnitYoukaiAttributeBgImageList0", "3" },
		{ "UnitFormationController.UnitYoukaiAttributeBgImageList1", "3" },
		{ "UnitFormationController.UnitYoukaiAttributeBgImageList2", "3" },
		{ "UnitFormationController.UnitYoukaiAttributeBgImageList3", "3" },
		{ "UnitFormationController.UnitYoukaiAttributeBgImageList4", "3" },
		{ "UnitFormationController.PageControlRawObject", "PageConrolItemController" },
		{ "UnitFormationController.HolderYoukaiNumberImageList", "3" },
		{ "UnitFormationController.UpPerformanceNumberImageList", "4" },
		{ "UnitFormationController.DownPerformanceNumberImageList", "4" },
		{ "UnitFormationController.UpTechnicNumberImageList", "4" },
		{ "UnitFormationController.DownTechnicNumberImageList", "4" },
		{ "UnitFormationController.UpHpNumberImageList", "4" },
		{ "UnitFormationController.DownHpNumberImageList", "4" },
		{ "UnitFormationController.UpPerformanceNumberObject", "Animator" },
		{ "UnitFormationController.DownPerformanceNumberObject", "Animator" },
		{ "UnitFormationController.UpTechnicNumberObject", "Animator" },
		{ "UnitFormationController.DownTechnicNumberObject", "Animator" },
		{ "UnitFormationController.UpHpNumberObject", "Animator" },
		{ "UnitFormationController.DownHpNumberObject", "Animator" },
		{ "UnitFormationController.DetailButton", "Button UIButtonClickSound" },
		{ "UnitFormationController.CommonUIController", "apart" },
		{ "UnitFormationController.InformationController", "apart" },
		{ "UnitFormationController.SortKeyIconList", "7" },
		{ "UnitFormationController.SortByIconList", "14" },
		{ "UnitFormationHolderYoukaiPanelController.AttachRootObjectList", "15 YapUnitFormationDragObject YapUnitFormationDropObject" },
		{ "MusicSelectUnitController.LiveRhythmUnitNumberImageList", "5" },
		{ "MusicSelectUnitController.LiveRhythmYoukaiCardList", "5" },
		{ "MusicSelectUnitController.LiveRhythmYoukaiEffectList", "5" },
		{ "MusicSelectUnitController.LiveBattleUnitNumberImageList", "5" },
		{ "MusicSelectUnitController.LiveBattleYoukaiCardList", "5" },
		{ "MusicSelectUnitController.youkaiAppealCountTextList", "6" },
		{ "MusicGameBase.SpriteRedRings", "3" },
		{ "MusicGameBase.SpriteBlueRings", "3" },
		{ "MusicGameBase.SpriteAppearRings", "3" },
		{ "MusicGameBase.SpriteLongRings", "4" },
		{ "MusicGameBase.SpriteFlickRings", "3" },
		{ "MusicGameBase.SpriteManyRings", "4" },
		{ "MusicGameBase.InstantiatedPrefabs", "TapEffectController TapRingController LongTapController ManyTapController FlickController TapScoreController MessageClearController MessageFullComboController BossNameController MessageYouiController MessageStartController ScorePointOnceController ButtonBarController Image Image" },
		{ "MusicGameBase.InstantiatedEffects", "5" },
		{ "MusicGameBase.DebugTextBgm", "in DebugMenuBgmTime" },
		{ "MusicGameBase.ImageTapBases", "95" },
		{ "MusicGameBase.DrawButtonOmenControllers", "95" },
		{ "MusicGameBase.ImageTapNumbers", "95" },
		{ "MusicGameBase.ImageTapNumberTens", "95" },
		{ "MusicGameBase.ImageTapNumberOnes", "95" },
		{ "MusicGameBase.SpriteButtonNumbers", "10" },
		{ "MusicGameBase.ImageTapButtonWazas", "10" },
		{ "MusicGameBase.ImageManyTapEtcs", "10" },
		{ "MusicGameBase.ImageManyTapCounts", "10" },
		{ "MusicGameBase.SpriteManyNums", "10" },
		{ "MusicGameBase.ImageFlickCircles", "10" },
		{ "MusicGameBase.FlickNumberBases", "10" },
		{ "MusicGameBase.SpriteFlickOns", "2" },
		{ "MusicGameBase.SpriteFlickOffs", "2" },
		{ "MusicGameBase.SpriteScores", "4" },
		{ "MusicGameBase.SpriteMedalRanks", "6" },
		{ "MusicGameBase.SkillInfoController", "5" },
		{ "MusicGameBase.CharaAttributeSprites", "6" },
		{ "MusicGameBase.CharaAttributeWakuSprites", "6" },
		{ "MusicGameBase.CharaAttributeEyeSprites", "6" },
		{ "MusicGameBase.ImageScoreSmalls", "7" },
		{ "MusicGameBase.SpriteScoreNums", "10" },
		{ "MusicGameBase.VerifyTexts", "3" },
		{ "Live.TutorialHandPrefabs", "3" },
		{ "MusicGameBase.SpriteAttackModeAppealRings", "3" },
		{ "MusicGameBase.SpriteAttackModeAudienceRings", "3" },
		{ "MusicGameBase.SpriteBlueRingsBoss", "3" },
		{ "MusicGameBase.SpriteBlueRingsBossSametime", "3" },
		{ "MusicGameBase.SpriteAtkObjRings", "3" },
		{ "MusicGameBase.SpriteLongRingsBoss", "3" },
		{ "AudienceGaugeController.OneController", "3" },
		{ "AudienceGaugeController.SpriteRewardItems", "6" },
		{ "AudienceYoukaiManager.AudienceYoukaiOnes", "children" },
		{ "AttackMobMaterialController.StageMobMaterials", "4" },
		{ "AudienceYoukaiNameController.OneController", "3" },
		{ "AudienceYoukaiHpGaugesManager.AudienceYoukaiHpGauges", "3 hidden" },
		{ "AudienceYoukaiItemsManager.AudienceYoukaiItemOnes", "3" },
		{ "AudienceYoukaiItemsManager.ItemTypeSprites", "6" },
		{ "AppealWazaAttack.LandingEffects", "3" },
		{ "AppealWazaAttack.AppealWazaOkMarkRoot", "5" },
		{ "AppealWazaAttack.AppealWazaOkMark", "5" },
		{ "AppealWazaAttack.AppealWazaOkMarkRenderers", "5" },
		{ "AppealWazaAttack.AppealWazaOkMarkSprites", "5" },
		{ "MusicGameBase.AtkButtonControllers", "20" },
		{ "MusicGameBase.PauseButton", "UIButtonClickMotionPause" },
		{ "MusicGameBase.PauseWindow", "PauseWindow CanvasGroup" },
		{ "PauseWindow.PlayEndButton", "UIButtonClickMotionPause Image Button" },
		{ "PauseWindow.ButtonOnOn", "UIButtonClickMotionPause" },
		{ "PauseWindow.ButtonOffOn", "UIButtonClickMotionPause" },
		{ "PauseWindow.CountDownImages", "4" },
		{ "MusicGameBase.PreviewNoteDispChangeUI", "hidden Animator" },
		{ "MusicGameBase.PreviewNoteDispOnUIs", "1" },
		{ "MusicGameBase.PreviewNoteDispOffUIs", "1 hidden" },
		{ "MusicGameBase.DebugWindowTexts", "3" },
		{ "FavoriteBalloonController.YoukaiIcons", "5" },
		{ "FavoriteBalloonController.YoukaiIconImages", "5" },
		{ "FavoriteBalloonController.AttributeBgs", "3" },
		{ "FavoriteBalloonController.AttributeFrames", "3" },
		{ "FavoriteBalloonController.AttributeIcons", "3" },
		{ "AlertStartPanelController.AlertImages", "7" },
		{ "YesNoDialog.CharaFaces", "9" },
		{ "AudienceBossBase.AttackEffectFixPostions", "5" },
		{ "BossAttackHitUIController.AttackHitUITransforms", "5" },
		{ "BossAttackHitUIController.AttackHitUIAnimtors", "5" },
		{ "AlertAreaManager.AlertAreaLines", "5" },
		{ "AlertAreaLine.AlertAreas", "3" },
		{ "BossObjectBase.ObjectAnimator", "self" },
		{ "LiveTutorialResources.WhisperSerif", "ボスがあらわれたよ！たたかいかたの説明を聞く？|わかった。それじゃあ、がんばってね！|説明はここまで。それじゃあ、いくよ！|ボスのこうげきに気をつけてね！" },
		{ "LiveTutorialResources.WhisperFaceType", "1 1 3 2" },
		{ "LiveTutorialResources.WhisperSerifVoice", "|||||" },
		{ "LiveTutorialResources.DescriptionSprites", "3" },
		{ "LiveTutorialResources.Descriptions", "ボスはアタックボタンで音撃をあてて、HPをへらそう。|赤いパネルにはボスのこうげきが来るよ。よこにはじいてよけよう。|ゲージがたまったらアピール技でいっきにたおそう！" },
		{ "LiveTutorialResources.DescriptionVoice", "||" },
		{ "LiveTutorialResources.DescriptionWhisperFace", "3" },
		{ "AtkButtonController.Marks", "4 Image" },
		{ "AtkButtonController.AffinityMarks", "4" },
		{ "AtkButtonController.MarkAnims", "4" },
		{ "AtkButtonController.Arrows", "4" },
		{ "AtkButtonController.EventTriggers", "4" },
		{ "AtkButtonController.TagIndex", "index" },
		{ "AtkButtonController.AffinityMarkImages", "4" },
		{ "TapScoreController.AttackModeScoreSprites", "3" },
		{ "TapScoreController.AttackModeArrowSprites", "3" },
		{ "DamageScoreController.digitMeshs", "4 MeshRenderer" },
		{ "DamageScoreController.Numbers", "20" },
		{ "DamageScoreController.ScoreBGs", "4" },
		{ "DamageScoreController.ScoreTelops", "4" },
		{ "AppealWazaPercentController.Numbers", "10" },
		{ "AppealWazaController.ExAppealObjcts", "3" },
		{ "ApealWazaTelop.PlusObjects", "2" },
		{ "ApealWazaTelop.InstrumentIcons", "8" },
		{ "ApealWazaTelop.TelopTextures", "4" },
		{ "ApealWazaTelop.ArtistCardBGs", "4" },
		{ "ApealWazaTelop.ArtistCardFrames", "4" },
		{ "ApealWazaTelop.ArtistCardAttributes", "4" },
		{ "TapEffectsManager.Controllers", "20" },
		{ "TapScoreEffectsManager.Controllers", "20" },
		{ "ScorePointOnceController.ImageScores", "7" },
		{ "ScorePointOnceController.SpriteNums", "10" },
		{ "ComboScorePlusEffect.ImageScores", "7" },
		{ "ComboScorePlusEffect.SpriteNums", "10" },
		{ "LongTapController.TapOff", "3" },
		{ "LongTapController.TapOn", "3" },
		{ "LongTapController.RingZone", "3" },
		{ "ComboController.ImageCombos", "3" },
		{ "ComboController.SpriteComboNums", "10" },
		{ "ClearGaugeController.RankAnim", "5" },
		{ "YoukiGaugeController.Gauges", "4" },
		{ "YoukiGaugeController.ImageOns", "4" },
		{ "YoukiGaugeController.ImageOnGreens", "4" },
		{ "YoukiGaugeController.ImageFulls", "4" },
		{ "LiveResultController.YoukaiControllers", "5" },
		{ "LiveResultController.ExpControllers", "2" },
		{ "LiveResultController.GpControllers", "2" },
		{ "LiveResultController.PaperEffectList", "4" },
		{ "LiveResultController.RewardItemPanel", "2" },
		{ "LiveResultController.ItemControllerList", "10" },
		{ "LiveResultController.ItemPanelPageIconBase", "2" },
		{ "LiveResultController.ItemPanelPageIcon", "2" },
		{ "LiveResultController.LiveRhythmResultPage1s", "2" },
		{ "LiveResultController.LiveRhythmResultPage2s", "2" },
		{ "LiveResultController.ScoreControllers", "2" },
		{ "LiveResultController.ComboControllers", "2" },
		{ "LiveResultController.CumulativeClearControllers", "2" },
		{ "LiveResultController.LiveRhytymWinBgInkObjs", "3" },
		{ "LiveResultController.LiveRhytymLoseBgInkObjs", "3" },
		{ "LiveResultController.LiveRhythmClaerStampPanels", "2" },
		{ "LiveResultController.ScoreAchieveStars", "5" },
		{ "LiveResultController.ComboAchieveStars", "5" },
		{ "LiveResultController.ClearAchieveStars", "5" },
		{ "LiveResultController.TapResultControllers", "2" },
		{ "LiveResultController.LiveBattleResultPage1s", "2" },
		{ "LiveResultController.LiveBattleResultPage2s", "2" },
		{ "LiveResultController.Achieve1PanelSlides", "2" },
		{ "LiveResultController.Achieve2PanelSlides", "2" },
		{ "LiveResultController.Achieve3PanelSlides", "2" },
		{ "LiveResultController.ResultAchieveCountTextList", "6" },
		{ "LiveResultController.AchieveStarMaskList", "6" },
		{ "LiveResultController.LiveBattleStampPanels", "2" },
		{ "LiveResultController.StageAchieveTextList", "6" },
		{ "LiveResultController.MusitDiffcultyObjList", "3" },
		{ "LiveResultYoukaiController.YoukaiPanelList", "4" },
		{ "LiveResultTapResultController.LiveResultScoreList", "5" },
		{ "OptionView.BgmSlider", "0..100" },
		{ "OptionView.SeSlider", "0..100" },
		{ "OptionView.TapSeSlider", "26..100" },
		{ "OptionView.VisibilityButtonMaskObjs", "2" },
		{ "OptionController.soundSliderList", "this.View.BgmSlider this.View.SeSlider this.View.TapSeSlider" },
		{ "OptionDialogView.TimingSlider", "-50..50" },
		{ "OptionDialogView.TimingCounters", "2" },
		{ "OptionDialogView.CounterSprites", "10" },
		{ "TimingDialogController.CounterSprites", "10" },
		{ "DialogMissionGetMusicScore.MusicDifficultyImageList", "3" },
		{ "TimingController.SpriteRedRings", "1" },
		{ "TimingController.SpriteScores", "4" },
		{ "TimingController.SpriteTapButton", "2" },
		{ "TimingController.CountDowns", "4" },
		{ "TimingController.TapButton", "DrawButtonOmenController Image" },
		{ "TimingController.TapEffect", "TapEffectController Image" },
		{ "TimingController.InstantiatedPrefabs", "TapEffectController TapRingController TapScoreController" },
		{ "SceneMusicDataEditor.m_bgmNumber", "UTA_002" },
		{ "TapButtonInfo.tapImage", "32" },
		{ "TapButtonInfo.tapOn", "32" },
		{ "TapButtonInfo.tapOff", "32" },
		{ "testStageAudYoukai", "Rigidbody" },
		{ "testStageAudYoukai.Bullet", "testStageAttack StageCollisionAttackInfo" },
		{ "AppealWazaAttack.Hits", (int)AppealWazaAttack.AppealWazaAttackType.Max + " tag=Bullet StageCollisionAttackInfo SphereCollider" },
		{ "ScriptViewer_base.FilePath", "Test/ScriptData" },
		{ "ScriptViewer_base.NodeObject", "Text Button" },
	};

	/// <summary>Class → the animator state whose clip ends by deactivating the object that carries the animator and
	/// that class (clips are not written; the engine's animator reports each state played through at once).</summary>
	public static readonly Dictionary<string, string> DeactivatingStates = new Dictionary<string, string>
	{
		{ "MenuPadAnimatorController", "IsClose" },
	};

	/// <summary>Model → its animator controller's way back to its idle, "State Idle": once that state is played through
	/// the animator goes on to the idle state (clips are not written; the engine's animator reports each state played
	/// through at once). A Home youkai's tap action ends in its instrument's play01.</summary>
	public static readonly Dictionary<string, string> ReturningStates = new Dictionary<string, string>
	{
		{ "y001", "Action guitar_play01" },
		{ "y002", "Action drum_play01" },
		{ "y003", "Action keyboard_play01" },
		{ "y004", "Action bass_play01" },
		{ "y005", "Action djset_play01" },
		{ "y006", "Action saxophone_play01" },
		{ "y007", "Action accordion_play01" },
		{ "y008", "Action guitar_play01" },
	};

	/// <summary>Frames a player takes between two taps read from a file or pipe (the stand-in's clock runs 60 frames
	/// a second); the title's intro takes up to 30 seconds.</summary>
	public const int TapIntervalFrames = 2400;

	/// <summary>Frames the game runs on after the input has ended and the last tap was taken.</summary>
	public const int SettleFrames = 1200;

	/// <summary>Points the engine at the folders, hooks the scene table and loads Title (or the named scene, as the
	/// Unity editor plays a scene the game never loads).</summary>
	public static void Boot(string assetsPath, string savePath, string sceneName = null)
	{
		EngineHost.Configure(assetsPath, savePath);
		EngineHost.SerializedFieldResolver = FillSceneField;
		EngineHost.AnimatorStateEntered = EndAnimatorState;
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(sceneName ?? GameSceneName.Title.ToString());
	}

	/// <summary>The current scene's root controller, until it reports itself ready.</summary>
	private static SceneBase sceneRoot;

	/// <summary>Logs once when the current scene's root controller reports itself ready.</summary>
	private static void LogSceneReady()
	{
		if (sceneRoot != null && sceneRoot.IsReadyScene)
		{
			Debug.Log("Start: scene " + SceneManager.GetActiveScene().name + " ready");
			sceneRoot = null;
		}
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Type[] managers;
		if (SceneManagers.TryGetValue(scene.name, out managers))
		{
			foreach (Type manager in managers)
			{
				if (UnityEngine.Object.FindObjectOfType(manager) == null)
				{
					ApplySceneFields(EngineHost.CreateSceneObject(manager));
				}
			}
		}
		string[] objects;
		if (SceneObjects.TryGetValue(scene.name, out objects))
		{
			foreach (string given in objects)
			{
				string[] words = given.Split(new[] { ' ' }, 2);
				AddComponents(new GameObject(words[0]), words.Length > 1 ? words[1] : null);
			}
		}
		Type controller;
		if (SceneControllers.TryGetValue(scene.name, out controller))
		{
			Component root = EngineHost.CreateSceneObject(controller);
			string beside;
			if (SceneFields.TryGetValue(controller.Name, out beside))
			{
				AddComponents(root.gameObject, beside);
			}
			ApplySceneFields(root);
			HandSoundManager(root as Adx2ManagerTest);
			sceneRoot = root as SceneBase;
		}
		else
		{
			Debug.LogWarning("Start: no controller for scene " + scene.name);
		}
	}

	/// <summary>The sound test's scene holds an ADX2 manager that nothing in it initializes: it is handed the one the
	/// sound manager makes and initializes, and its player plays through that one, as the sound manager's own does.</summary>
	private static void HandSoundManager(Adx2ManagerTest soundTest)
	{
		if (soundTest == null)
		{
			return;
		}
		SoundManager.Instance.CreateCriPrefabs();
		Adx2Manager manager = SoundManager.Instance.GetComponent<Adx2Manager>();
		soundTest.SetAdx2Manager(manager);
		soundTest.GetComponentInChildren<Adx2Player>(true).SetManager(manager);
	}

	/// <summary>Class → "State Method" pairs: each animator state whose clip ends with an animation event calling that
	/// method of the class beside the animator.</summary>
	public static readonly Dictionary<string, string> StateEndEvents = new Dictionary<string, string>
	{
		{ "SerifWindowController", "Close EventTriggerCloseEnd" },
		{ "BombObjectController", "Success DisableAnimatorFromAnimationEvent" },
		{ "WallObjectController", "Success DisableObjectFromAnimationEvent End DisableObjectFromAnimationEvent" },
		{ "TutorialImageDescription", "RootOpen EventTriggerRootOpenEnd RootClose EventTriggerRootCloseEnd"
			+ " DescriptionOpen EventTriggerDescriptionOpenEnd DescriptionClose EventTriggerDescriptionCloseEnd" },
	};

	private static void EndAnimatorState(Animator animator, string state)
	{
		foreach (KeyValuePair<string, string> ending in StateEndEvents)
		{
			string[] words = ending.Value.Split(' ');
			Component beside = animator.GetComponent(FindType(ending.Key));
			int at = Array.IndexOf(words, state);
			if (at >= 0 && at % 2 == 0 && beside != null)
			{
				MethodInfo handler = beside.GetType().GetMethod(words[at + 1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				handler.Invoke(beside, null);
			}
		}
		foreach (KeyValuePair<string, string> deactivating in DeactivatingStates)
		{
			if (deactivating.Value == state && animator.GetComponent(FindType(deactivating.Key)) != null)
			{
				animator.gameObject.SetActive(false);
			}
		}
		string returning;
		if (ReturningStates.TryGetValue(animator.name.Replace("(Clone)", string.Empty), out returning) && returning.StartsWith(state + " "))
		{
			animator.Play(returning.Substring(state.Length + 1));
		}
	}

	/// <summary>Hides the objects that start hidden and sets the plain values the scene file gives.</summary>
	private static void ApplySceneFields(Component root)
	{
		foreach (Component component in root.GetComponentsInChildren<Component>(true))
		{
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				{
					string given;
					if (!SceneFields.TryGetValue(type.Name + "." + field.Name, out given))
					{
						continue;
					}
					if (given == "hidden")
					{
						object value = field.GetValue(component);
						(value as GameObject ?? ((Component)value).gameObject).SetActive(false);
					}
					else if (given == "index")
					{
						// a list entry's own index: the number its object's name ends with
						field.SetValue(component, int.Parse(component.name.Substring(component.name.TrimEnd("0123456789".ToCharArray()).Length)));
					}
					else if (given != null && IsPlainValue(field.FieldType))
					{
						field.SetValue(component, ParseValue(field.FieldType, given));
					}
				}
			}
		}
	}

	/// <summary>A tap's argument or a scene field's value as the given type (an enum by name).</summary>
	private static object ParseValue(Type type, string text)
	{
		// a component argument (a dropdown handing on itself) or an object (an icon handing on itself) is named by the
		// active object
		GameObject named = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? GameObject.Find(text) ?? throw new ArgumentException("no active object " + text) : null;
		return type.IsEnum ? Enum.Parse(type, text)
			: type == typeof(GameObject) ? named
			: typeof(Component).IsAssignableFrom(type) ? named.GetComponent(type) ?? throw new ArgumentException("no " + type.Name + " on " + text)
			: Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>A field that the scene file gives a value, not an object: a number, a text, an enum.</summary>
	private static bool IsPlainValue(Type type)
	{
		return type.IsPrimitive || type.IsEnum || type == typeof(string);
	}

	private static object FillSceneField(Component component, FieldInfo field)
	{
		string given;
		int count;
		string key = field.DeclaringType.Name + "." + field.Name;
		string prefab = component.transform.root.name + "/";
		if (!SceneFields.TryGetValue(prefab + component.name + "/" + key, out given) && !SceneFields.TryGetValue(prefab + key, out given)
			&& !SceneFields.TryGetValue(key, out given) || IsPlainValue(field.FieldType))
		{
			return null;
		}
		if (given.StartsWith("hidden"))
		{
			// made as the plainest filling makes it (with the classes named after "hidden" too), inactive in the scene
			// or prefab: no life cycle until shown
			GameObject hidden = NewChild(component, field.Name);
			hidden.SetActive(false);
			AddComponents(hidden, (field.FieldType == typeof(GameObject) ? string.Empty : field.FieldType.Name) + given.Substring(6));
			return field.FieldType == typeof(GameObject) ? hidden : (object)hidden.GetComponent(field.FieldType);
		}
		if (given == "self")
		{
			return component.GetComponent(field.FieldType);
		}
		if (given == "apart")
		{
			return EngineHost.CreateSceneObject(field.FieldType);
		}
		if (given == "none")
		{
			return EngineHost.Unassigned;
		}
		if (given.StartsWith("this."))
		{
			return HeldSceneObject(component, field, given);
		}
		if (field.FieldType == typeof(List<int>) || field.FieldType == typeof(int[]))
		{
			int[] numbers = Array.ConvertAll(given.Split(' '), int.Parse);
			return field.FieldType.IsArray ? (object)numbers : new List<int>(numbers);
		}
		if (field.FieldType == typeof(string[]))
		{
			return given.Split('|');
		}
		string[] words = given.Split(' ');
		if (given.StartsWith("="))
		{
			return SharedSceneObject(component, field, words);
		}
		if (given.StartsWith("in "))
		{
			// the field's object under a child of that name (a text inside its panel)
			GameObject made = NewChild(NewChild(component, given.Substring(3)).transform, field.Name);
			return typeof(Component).IsAssignableFrom(field.FieldType) ? (object)AddComponents(made, field.FieldType.Name).GetComponent(field.FieldType) : made;
		}
		if (given == "children")
		{
			Type kind = field.FieldType.GetElementType();
			List<Component> found = new List<Component>();
			for (int i = 0; i < component.transform.childCount; i++)
			{
				Component entry = component.transform.GetChild(i).GetComponent(kind);
				if (entry != null)
				{
					found.Add(entry);
				}
			}
			Array entries = Array.CreateInstance(kind, found.Count);
			Array.Copy(found.ToArray(), entries, found.Count);
			return entries;
		}
		int dots = given.IndexOf("..");
		if (dots > 0 && field.FieldType == typeof(Slider))
		{
			Slider slider = NewChild(component, field.Name).AddComponent<Slider>();
			slider.maxValue = float.Parse(given.Substring(dots + 2), CultureInfo.InvariantCulture);
			slider.minValue = float.Parse(given.Substring(0, dots), CultureInfo.InvariantCulture);
			return slider;
		}
		bool numbered = int.TryParse(words[0], out count);
		if (!numbered && !typeof(IList).IsAssignableFrom(field.FieldType))
		{
			GameObject made = NewChild(component, field.Name);
			AddComponents(made, given);
			return typeof(Component).IsAssignableFrom(field.FieldType) ? (object)made.GetComponent(field.FieldType) : made;
		}
		// class names for a list of objects: one entry for each, a child carrying that component
		count = numbered ? count : words.Length;
		Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
		IList list = field.FieldType.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(field.FieldType);
		for (int i = 0; i < count; i++)
		{
			object entry;
			if (element != typeof(GameObject) && !typeof(Component).IsAssignableFrom(element))
			{
				// art (the sprites of a counter's digits...): a blank placeholder named after the field and its index
				entry = Resources.Load(field.Name + i, element);
			}
			else
			{
				GameObject child = NewChild(component, field.Name + i);
				AddComponents(child, numbered ? given.Substring(words[0].Length) : words[i]);
				entry = child;
				if (element == typeof(Transform))
				{
					entry = child.transform;
				}
				else if (element != typeof(GameObject))
				{
					entry = child.GetComponent(element) ?? child.AddComponent(element);
					EngineHost.FillSerializedFields((Component)entry);
				}
			}
			if (field.FieldType.IsArray)
			{
				list[i] = entry;
			}
			else
			{
				list.Add(entry);
			}
		}
		return list;
	}

	/// <summary>The scene object that a field of an enclosing component names too ("=Class.field", the first of the
	/// words whose class encloses this component): made there first while that field is empty; for a transform
	/// naming a list, the object holding the list's entries (the content of a scroll whose pages they are).</summary>
	private static object SharedSceneObject(Component component, FieldInfo field, string[] words)
	{
		foreach (string word in words)
		{
			int dot = word.LastIndexOf('.');
			Type ownerType = FindType(word.Substring(1, dot - 1));
			for (Transform up = component.transform.parent; up != null; up = up.parent)
			{
				Component owner = up.GetComponent(ownerType);
				if (owner == null)
				{
					continue;
				}
				FieldInfo ownerField = ownerType.GetField(word.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				object value = ownerField.GetValue(owner);
				IList entries = value as IList;
				if (entries != null)
				{
					GameObject holder = NewChild(component, field.Name);
					foreach (object entry in entries)
					{
						(entry as GameObject ?? ((Component)entry).gameObject).transform.SetParent(holder.transform, false);
					}
					return holder.transform;
				}
				if (value == null)
				{
					GameObject made = NewChild(owner, ownerField.Name);
					value = ownerField.FieldType == typeof(GameObject) ? (object)made : made.transform;
					ownerField.SetValue(owner, value);
				}
				GameObject shared = value as GameObject ?? ((Component)value).gameObject;
				return field.FieldType == typeof(GameObject) ? (object)shared : shared.transform;
			}
		}
		return null;
	}

	/// <summary>What the component's own members on the path ("this.member.member") already hold; for another type
	/// of field, the object, component or components of that type on the object held, left unassigned where there is
	/// none. Several paths: an array of what each holds.</summary>
	private static object HeldSceneObject(Component component, FieldInfo field, string given)
	{
		string[] paths = given.Split(' ');
		if (paths.Length > 1)
		{
			// several paths: an array of what each holds, in that order (the sliders that a view holds)
			Array held = Array.CreateInstance(field.FieldType.GetElementType(), paths.Length);
			for (int i = 0; i < paths.Length; i++)
			{
				held.SetValue(Held(component, paths[i].Substring(5)), i);
			}
			return held;
		}
		object found = Held(component, given.Substring(5));
		GameObject carrier = found as GameObject ?? (found as Component)?.gameObject;
		if (carrier != null && field.FieldType.IsArray)
		{
			Component[] carried = carrier.GetComponents(field.FieldType.GetElementType());
			Array array = Array.CreateInstance(field.FieldType.GetElementType(), carried.Length);
			Array.Copy(carried, array, carried.Length);
			return array;
		}
		if (carrier != null && !field.FieldType.IsInstanceOfType(found))
		{
			found = field.FieldType == typeof(GameObject) ? carrier : (object)carrier.GetComponent(field.FieldType);
		}
		return found ?? EngineHost.Unassigned;
	}

	/// <summary>What the members on the path ("member.member") hold, from the owner on; a member of nothing throws.</summary>
	private static object Held(object owner, string path)
	{
		foreach (string name in path.Split('.'))
		{
			owner = Member(owner ?? throw new ArgumentException("nothing holds " + name), name);
		}
		return owner;
	}

	/// <summary>The value of the field or property of that name on the object.</summary>
	private static object Member(object owner, string name)
	{
		for (Type type = owner.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field != null)
			{
				return field.GetValue(owner);
			}
			PropertyInfo property = type.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (property != null)
			{
				return property.GetValue(owner);
			}
		}
		throw new ArgumentException("no member " + name + " on " + owner.GetType().Name);
	}

	/// <summary>Adds the named component classes (space-separated; none for null) to the object, each filled as a
	/// scene gives it, the empty children named "/Name", "hidden" (the object starts inactive) and "tag=Tag" (its
	/// tag).</summary>
	private static GameObject AddComponents(GameObject made, string classNames)
	{
		foreach (string name in (classNames ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			if (name.StartsWith("/"))
			{
				// "/Name": an empty child the code finds by name (a model's node), as in a prefab file
				NewChild(made.transform, name.Substring(1));
				continue;
			}
			if (name == "hidden" || name.StartsWith("tag="))
			{
				made.tag = name == "hidden" ? made.tag : name.Substring(4);
				made.SetActive(made.activeSelf && name != "hidden");
				continue;
			}
			EngineHost.FillSerializedFields(made.AddComponent(FindType(name)));
		}
		return made;
	}

	private static GameObject NewChild(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>Does what the button wired to "Class.Method [argument]" does; false while no active component of
	/// that class is there to take it. A view that several windows hold is named through its window's field,
	/// "Class.Field.Method"; one of a list through its object's name, "Object/Class.Method", or through its place among
	/// the active ones (from 0, in the order they were made), "Class[n].Method", or through fields in turn,
	/// "Class.Field.Field.Method". Of several windows, the one opened last takes it; an argument to a handler that takes
	/// none is typed on the keyboard that it opens. A tap it can't take (no such class, member or method, an argument
	/// not of the handler's kind) throws.</summary>
	public static bool Tap(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "drag")
		{
			return Drag(words[1]);
		}
		int slash = words[0].IndexOf('/');
		string objectName = slash > 0 ? words[0].Substring(0, slash) : null;
		int dot = words[0].LastIndexOf('.');
		if (dot <= slash + 1)
		{
			throw new ArgumentException("a tap is [Object/]Class.Method [argument]: " + line);
		}
		string className = words[0].Substring(slash + 1, dot - slash - 1);
		string methodName = words[0].Substring(dot + 1);
		if (className == "KeyCode")
		{
			// a key the player holds for one frame, or for the given number of frames
			EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), methodName), words.Length > 1 ? int.Parse(words[1]) : 1);
			Debug.Log("Start: key " + line);
			return true;
		}
		int fieldDot = className.IndexOf('.');
		string[] classIndex = (fieldDot > 0 ? className.Substring(0, fieldDot) : className).Split('[', ']');
		int skip = classIndex.Length > 1 ? int.Parse(classIndex[1]) : 0;
		Type type = FindType(classIndex[0]);
		Behaviour target = null;
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(type))
		{
			Behaviour behaviour = found as Behaviour;
			// the window opened last is on top: the newest root object holding one, and the first one on it
			if (behaviour != null && behaviour.isActiveAndEnabled && (objectName == null || behaviour.name == objectName)
				&& (classIndex.Length > 1 ? skip-- == 0 : target == null || behaviour.transform.root.gameObject.GetInstanceID() > target.transform.root.gameObject.GetInstanceID()))
			{
				target = behaviour;
			}
		}
		if (target == null)
		{
			return false;
		}
		if (fieldDot > 0)
		{
			target = Held(target, className.Substring(fieldDot + 1)) as Behaviour ?? throw new ArgumentException(className + " is no component");
			type = target.GetType();
		}
		// a scene's button may call a handler that is not public (e.g. MenuPadListController.OnClick(MenuCategory))
		MethodInfo method = null;
		for (Type declaring = type; declaring != null && method == null; declaring = declaring.BaseType)
		{
			foreach (MethodInfo candidate in declaring.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				// an event system's handler (OnPointerClick) gets the pointer's event data, as a tap on its object gives it
				bool pointer = candidate.GetParameters().Length == 1
					&& candidate.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(PointerEventData));
				if (candidate.Name == methodName && (words.Length > 1 || pointer) == (candidate.GetParameters().Length > 0))
				{
					method = candidate;
					break;
				}
				// an argument to a handler that takes none is what the player types on the keyboard it opens
				if (candidate.Name == methodName && candidate.GetParameters().Length == 0)
				{
					method = candidate;
				}
			}
		}
		if (method == null)
		{
			throw new ArgumentException("no method " + line);
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] arguments = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i == 0 && words.Length > 1)
			{
				arguments[i] = ParseValue(parameters[i].ParameterType, words[1]);
			}
			else if (parameters[i].ParameterType.IsAssignableFrom(typeof(PointerEventData)))
			{
				arguments[i] = new PointerEventData(EventSystem.current);
			}
			else
			{
				arguments[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
			}
		}
		Debug.Log("Start: tap " + line);
		EngineHost.KeyboardInput = parameters.Length == 0 && words.Length > 1 ? words[1] : null;
		try
		{
			method.Invoke(target, arguments);
		}
		catch (TargetInvocationException e)
		{
			// as a button's handler, an exception is logged and the game goes on
			Debug.LogException(e.InnerException);
		}
		EngineHost.KeyboardInput = null;
		return true;
	}

	/// <summary>The tap without its frame prefix: "frames Class.Method" is a tap that many frames after the one before
	/// (a player keeping a rhythm, or waiting for an animation); a tap with none waits the given frames.</summary>
	public static string Unpaced(string line, int unpacedFrames, out int frames)
	{
		int space = line.IndexOf(' ');
		if (space > 0 && int.TryParse(line.Substring(0, space), out frames))
		{
			return line.Substring(space + 1);
		}
		frames = unpacedFrames;
		return line;
	}

	/// <summary>Takes the player's tap as Tap does; one the program can't take is logged as such and dropped, and the
	/// run goes on.</summary>
	public static bool TapOrReport(string line)
	{
		try
		{
			return Tap(line);
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
		{
			Debug.LogWarning("Start: the program can't take the tap " + line + ": " + e.Message);
			return true;
		}
	}

	/// <summary>Does what a player's drag of one object onto another does ("drag From To", the names of the active
	/// objects): the event system's begin-drag and drag on the first, pointer-enter and drop on the second, then
	/// end-drag; false while either is not there.</summary>
	private static bool Drag(string names)
	{
		string[] ends = names.Split(' ');
		GameObject from = GameObject.Find(ends[0]);
		GameObject to = GameObject.Find(ends[1]);
		if (from == null || to == null)
		{
			return false;
		}
		Debug.Log("Start: drag " + names);
		PointerEventData pointer = new PointerEventData(EventSystem.current) { pointerDrag = from };
		try
		{
			Array.ForEach(from.GetComponents<IBeginDragHandler>(), handler => handler.OnBeginDrag(pointer));
			Array.ForEach(from.GetComponents<IDragHandler>(), handler => handler.OnDrag(pointer));
			Array.ForEach(to.GetComponents<IPointerEnterHandler>(), handler => handler.OnPointerEnter(pointer));
			Array.ForEach(to.GetComponents<IDropHandler>(), handler => handler.OnDrop(pointer));
			Array.ForEach(from.GetComponents<IEndDragHandler>(), handler => handler.OnEndDrag(pointer));
		}
		catch (Exception e)
		{
			// as the event system's handlers, an exception is logged and the game goes on
			Debug.LogException(e);
		}
		return true;
	}

	private static Type FindType(string name)
	{
		Type type = EngineHost.FindComponentType(name);
		if (type == null)
		{
			throw new ArgumentException("no class " + name);
		}
		return type;
	}

	public static int Main(string[] args)
	{
		Boot(null, null, args.Length > 0 ? args[0] : null);
		ConcurrentQueue<string> taps = new ConcurrentQueue<string>();
		bool inputEnded = false;
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length > 0)
				{
					taps.Enqueue(line);
				}
			}
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		string pending = null;
		int quietFrames = 0;
		// typed taps are taken as soon as they can be; scripted ones at a player's pace
		int interval = Console.IsInputRedirected ? TapIntervalFrames : 0;
		int wait = interval;
		while (!EngineHost.IsQuitRequested)
		{
			if (pending == null && taps.TryDequeue(out pending))
			{
				pending = Unpaced(pending, interval, out wait);
			}
			if (pending != null && quietFrames >= wait && TapOrReport(pending))
			{
				pending = null;
				quietFrames = 0;
			}
			EngineHost.RunFrame();
			LogSceneReady();
			quietFrames++;
			// a tap that nothing takes ends the run once the input has ended, with the taps still waiting behind it
			if (inputEnded && (pending != null || taps.IsEmpty) && quietFrames >= (pending == null ? SettleFrames : wait + SettleFrames))
			{
				if (pending != null)
				{
					Debug.LogWarning("Start: nothing took the tap " + pending + (taps.IsEmpty ? string.Empty : "; not taken after it: " + string.Join(", ", taps)));
				}
				break;
			}
			if (!Console.IsInputRedirected)
			{
				Thread.Sleep(1000 / 60);
			}
		}
		return 0;
	}
}
