using System.Collections.Generic;
using Game;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The screens through the first commit's code: the popup texts and buttons, the focus moves
	/// of the focus controller, the localized texts, and the slips found on the screens' jobs.
	/// The screen tests run in the small scene of ScreenScene, started by the boot manager.
	/// </summary>
	[Collection("Engine")]
	public class ScreenTests
	{
		private static readonly string[] kEnglish =
		{
			"English",
			"QuitGameTitle = Quit game",
			"QuitGameDescription = Progress will be lost.",
			"PopupAnswerYes = Yes",
			"PopupAnswerNo = No",
			"PopupSeasonLengthTitle = Season length",
			"PopupSeasonLengthChoice = {0} games",
			"RosterUpdateFailed_Title = Update failed",
			"RosterUpdateFailed_Main = The roster could not be updated.",
			"RosterUpdateFailed_Online = Online play needs the latest roster.",
			"SeasonHubCalendarObjectScoreFormatW = W {0}-{1}",
			"SeasonHubCalendarObjectScoreFormatL = L {0}-{1}",
		};

		[Fact]
		public void PopupTransitionMapBuildsTheButtonsAndTextsOfATransition()
		{
			EngineLoop.Reset();
			ScreenScene.LoadTexts(kEnglish);

			PopupData quit = PopupTransitionMap.CreatePopupData(PopupTransitionMap.ePopupTransition.QuitGame, Device.UnityInputDevice1);
			Assert.Equal("Quit game", quit.PopupTitle);
			Assert.Equal("Progress will be lost.", quit.PopupDescription);
			Assert.False(quit.IsCancelable);
			Assert.Equal(1, quit.DefaultFocus);
			Assert.Equal(ePopupButtonSorting.Horizontal, quit.SortingType);
			Assert.Equal(new[] { PopupButtonData.eButtonType.PositiveAnswer, PopupButtonData.eButtonType.NegativeAnswer }, quit.Data.ConvertAll(b => b.Type));
			Assert.Equal(new[] { "Yes", "No" }, quit.Data.ConvertAll(b => b.Label));

			PopupData length = PopupTransitionMap.CreatePopupData(PopupTransitionMap.ePopupTransition.SeasonLength, Device.UnityInputDevice1);
			Assert.Equal("Season length", length.PopupTitle);
			Assert.True(length.IsCancelable);
			Assert.Equal(ePopupButtonSorting.Vertical, length.SortingType);
			Assert.Equal(new[] { "162 games", "81 games", "52 games" }, length.Data.ConvertAll(b => b.Label));
			Assert.Equal(PopupButtonData.eButtonType.Choice3, length.Data[2].Type);

			Assert.Null(PopupTransitionMap.CreatePopupData(PopupTransitionMap.ePopupTransition.None, Device.UnityInputDevice1));

			// Slip UILocalization: the roster update failure outside online play has its own text.
			Assert.Equal("The roster could not be updated.", PopupTransitionMap.CreatePopupData(PopupTransitionMap.ePopupTransition.RosterUpdateFailed, Device.UnityInputDevice1).PopupDescription);
			Assert.Equal("Online play needs the latest roster.", PopupTransitionMap.CreatePopupData(PopupTransitionMap.ePopupTransition.RosterUpdateOnlineFailed, Device.UnityInputDevice1).PopupDescription);
		}

		[Fact]
		public void FocusMoveGoesToTheNextItemOfTheGroup()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				scene.Frames(1);
				List<GameObject> row = new List<GameObject> { new GameObject("A"), new GameObject("B"), new GameObject("C") };
				scene.Focus.SetFocusGroup(new List<List<GameObject>> { row }, Device.UnityInputDevice1);
				scene.Focus.SetFocus(row[0], Device.UnityInputDevice1);
				scene.Focus.Activate();

				// Right on the pad moves once, then waits while it is held.
				Input.SetAxis("DPad_Horizontal_C0", 1f);
				scene.Frames(2);
				Assert.Same(row[1], scene.Focus.GetFocus(Device.UnityInputDevice1));
				scene.Frames(4);
				Assert.Same(row[1], scene.Focus.GetFocus(Device.UnityInputDevice1));

				// Back to the centre and right again: the next item.
				Input.SetAxis("DPad_Horizontal_C0", 0f);
				scene.Frames(2);
				Input.SetAxis("DPad_Horizontal_C0", 1f);
				scene.Frames(2);
				Assert.Same(row[2], scene.Focus.GetFocus(Device.UnityInputDevice1));
			}
		}

		/// <summary>
		/// Slip GenericPopupView.SetPopupFocus: the popup's default button gets the focus, so the
		/// pad can answer it.
		/// </summary>
		[Fact]
		public void PopupOpensWithTheFocusOnItsDefaultButton()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				scene.Frames(1);
				scene.Contexts.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
					(uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext, (uint)PopupTransitionMap.ePopupTransition.QuitGame, Device.UnityInputDevice1);
				scene.Frames(2);

				GameObject focus = scene.Focus.GetFocus(Device.UnityInputDevice1);
				Assert.NotNull(focus);
				Assert.Equal(PopupButtonData.eButtonType.NegativeAnswer, focus.GetComponent<UIPopupRenderer>().Data.Type);
			}
		}

		/// <summary>
		/// Slip UIScreenFactory: the screen-size options screen (requested by the main menu) has a
		/// prefab, so the menu component gets its view.
		/// </summary>
		[Fact]
		public void ScreenSizeScreenIsBuiltFromItsPrefab()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				UIScreenViewMgr.Instance.CreateScreen(UIScreenID.eOptionsScreenSize, "UIMenuLayer0");

				Assert.NotNull(UIScreenFactory.OptionsScreenSizeViewInstance);
				Assert.Same(UIScreenFactory.OptionsScreenSizeViewInstance, UIScreenViewMgr.Instance.GetScreen(UIScreenID.eOptionsScreenSize));
			}
		}

		/// <summary>
		/// Slip UISettingSlider: a drag of the bar (0 to 1) gives the value in the slider's range.
		/// </summary>
		[Fact]
		public void SliderDragGivesTheValueInItsRange()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				UISettingSlider slider = ScreenScene.Spawn("Test/Slider").GetComponent<UISettingSlider>();
				float reported = -1f;
				slider.OnValueChanged += value => reported = value;
				slider.Value = 5f;
				Assert.Equal(0.5f, slider.Slider.value);
				slider.OnExternalValueChanged();

				slider.Slider.value = 0.8f;
				slider.OnExternalValueChanged();

				Assert.Equal(8f, slider.Value, 4);
				Assert.Equal(8f, reported, 4);
			}
		}

		/// <summary>
		/// Slip UniformLabel.SetLabel: the labels of a uniform text are placed by their offsets.
		/// </summary>
		[Fact]
		public void UniformLabelPlacesItsLabelsByTheirOffsets()
		{
			EngineLoop.Reset();
			CurvedUILabel main = new GameObject("Main").AddComponent<CurvedUILabel>();
			CurvedUILabel outline = new GameObject("Outline").AddComponent<CurvedUILabel>();
			CurvedUILabel shadow = new GameObject("Shadow").AddComponent<CurvedUILabel>();
			UniformLabel label = new UniformLabel(null, main, new List<CurvedUILabel> { outline }, shadow);

			label.Apply(new CYVERAUniformLabelInfo
			{
				fontSize = 20,
				offset = new Vector2(3f, -2f),
				outline1 = true,
				outlineTickness1 = 1f,
				shadow = true,
				shadowDistance = new Vector2(2f, -2f),
			}, null, "O'Neil");

			Assert.Equal("O,Neil", main.text);
			Assert.Equal(new Vector3(3f, -2f, 0f), main.transform.localPosition);
			Assert.Equal(new Vector3(4f, -1f, 0f), outline.transform.localPosition);
			Assert.Equal(new Vector3(6f, -5f, 0f), shadow.transform.localPosition);
		}

		/// <summary>
		/// Loads the texts and the profile into the scene and sets the postseason mode; returns the
		/// user's postseason team.
		/// </summary>
		private static eTeam EnterPostseason(ScreenScene scene)
		{
			scene.Frames(1);
			ScreenScene.LoadTexts(kEnglish);
			GlobalData.Instance.Session.RetrieveProfiles(Device.UnityInputDevice1);
			scene.Frames(1);
			GlobalData.Instance.GameSetup.GameMode = eGameMode.Postseason;
			return GlobalData.Instance.Session.MainUser.GameProgress.ActivePostseason.ChosenUserTeam;
		}

		/// <summary>
		/// Slip PostSeasonHubCalendarObject: a played game shows the winner's score first, as the
		/// season hub does, also when the user's team lost at home.
		/// </summary>
		[Fact]
		public void PostSeasonTileShowsTheWinnersScoreFirst()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				eTeam userTeam = EnterPostseason(scene);

				GameObject tile = ScreenScene.Spawn("UIPrefabs/Renderers/PostSeasonHubCalendarObject");
				tile.GetComponent<PostSeasonHubCalendarObject>().SetObjectData(new PostSeasonHubCalendarData
				{
					Format = PostSeasonHubCalendarObject.eCalendarObjectFormat.GamePlayed,
					HomeTeam = userTeam,
					AwayTeam = eTeam.Boston,
					HomeTeamScore = 2,
					AwayTeamScore = 5,
					Result = new GameResult(false, 2, 5),
				});

				Assert.Equal("L 5-2", tile.transform.Find("ResultLabel").GetComponent<UILabel>().text);
			}
		}

		/// <summary>
		/// A tile that showed a game between other teams, then reused for the user's "if necessary"
		/// game, hides the other teams' scores.
		/// </summary>
		[Fact]
		public void PostSeasonTileReusedForAnIfNecessaryGameHidesTheOtherTeamsScores()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				eTeam userTeam = EnterPostseason(scene);

				PostSeasonHubCalendarObject tile = ScreenScene.Spawn("UIPrefabs/Renderers/PostSeasonHubCalendarObject").GetComponent<PostSeasonHubCalendarObject>();
				tile.SetObjectData(new PostSeasonHubCalendarData
				{
					Format = PostSeasonHubCalendarObject.eCalendarObjectFormat.NotInGame,
					HomeTeamScore = 3,
					AwayTeamScore = 1,
				});
				tile.SetObjectData(new PostSeasonHubCalendarData
				{
					Format = PostSeasonHubCalendarObject.eCalendarObjectFormat.IfNecessary,
					HomeTeam = userTeam,
					AwayTeam = eTeam.Boston,
				});

				Assert.False(tile.transform.Find("NotInHomeScoreLabel").GetComponent<UILabel>().enabled);
				Assert.False(tile.transform.Find("NotInAwayScoreLabel").GetComponent<UILabel>().enabled);
			}
		}
	}
}
