/*
 * Builds scene objects in code when the engine loads a scene by index. Index 0 gets three bare
 * roots holding GameInfo, PlayerPrefsManager and GameEntry; any other index gets the camera and a
 * canvas that holds every layer. Each root is made inactive by Root, its children and components
 * are added and wired, and only then does Activate switch the roots on, so components start with
 * their references in place. Wiring by hand comes first. Fill then gives each inspector field that
 * is still empty a placeholder child, sprite, clip or material named after the field, with an
 * optional mapping that places the placeholder inside another field's object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the game's two scenes from code, as Unity loads them from the scene files: each root
    /// is built inactive and wired, then activated, so every Awake sees its fields set. Layers and
    /// panels start hidden but the home layer; prefabs are kept under an inactive holder.
    /// </summary>
    public static class SceneBuilder
    {
        // Placeholder objects with these names start hidden, as panels, popups and effects do.
        static readonly Regex HiddenAtStart = new Regex("Panel|PopUp|Dialog|Particle|hand|Ribbon|circleImageGo|mask|waitImage", RegexOptions.IgnoreCase);

        // Fields the code fills itself before it reads them (RankLayerInit makes the scroll views).
        static readonly HashSet<string> SetByCode = new HashSet<string> { "worldScrollRect", "countryScrollRect", "friendScrollRect",
            "worldContentTf", "countryContentTf", "friendContentTf", "worldScrollViewGo", "countryScrollViewGo", "friendScrollViewGo" };

        /// <summary>
        /// Twenty-six one-letter names, "A" to "Z" in order, so element i of a letter array is
        /// named after letter i; for example, index 2 is "C".
        /// </summary>
        static readonly string[] Letters = Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString()).ToArray();
        static readonly string[] Emoji = { "smile", "glasses", "cry", "angry" };

        // Element names of the arrays the generic pass fills, as many as their users index.
        static readonly Dictionary<string, string[]> ArrayNames = new Dictionary<string, string[]>
        {
            { "letterSpriteArr", Letters },
            { "selectedWordPopupImageSpriteArr", Letters },
            { "answerBlockSpriteArr", new[] { "hidden", "me", "opponent" } },
            { "selectedWordPopupBgSprite", new[] { "white", "green", "yellow", "red" } },
            { "emojiSpriteArr", Emoji },
            { "touchWordBlockClipArr", Numbered("touchWordBlockClip", 9) },
            { "playerMatchIconSprite", Numbered("playerMatchIcon", 7) },
            { "flagMatchIconSprite", Numbered("flagMatchIcon", 12) },
        };

        /// <summary>
        /// The inactive holder of every prefab. BuildMain sets it first and Prefab reads it, so
        /// Prefab must not run before BuildMain. Children of an inactive root stay inactive in the
        /// hierarchy even when their own flag is on.
        /// </summary>
        static GameObject prefabs;

        /// <summary>
        /// Takes the scene's build index; 0 takes the boot branch and every other value, 2 or more
        /// included, builds the main scene.
        /// </summary>
        public static void Build(int scene)
        {
            if (scene == 0)
            {
                // All three roots exist, inactive, before any component is added, so none of these
                // components starts until Activate.
                GameObject info = Root("GameInfo"), prefsManager = Root("PlayerPrefsManager"), entry = Root("GameEntry");
                // GameInfo is the only boot component passed through Fill; the other two get no
                // placeholders.
                Fill(info.AddComponent<GameInfo>());
                prefsManager.AddComponent<PlayerPrefsManager>();
                entry.AddComponent<GameEntry>();
                // The roots are switched on in this order, so GameInfo's Awake runs before those
                // of the prefs manager and the entry.
                Activate(info, prefsManager, entry);
            }
            else
            {
                BuildMain();
            }
        }

        static void BuildMain()
        {
            // Made before anything else so that every Prefab call below has a holder.
            prefabs = Root("Prefabs");
            GameObject cameraGo = Root("Main Camera");
            // The tag lets Camera.main find this camera.
            cameraGo.tag = "MainCamera";
            Camera camera = cameraGo.AddComponent<Camera>();

            // The canvas is centred on the screen, so world positions are screen pixels.
            GameObject canvasGo = Root("Canvas");
            // Half of 1080 by 1920 is 540 by 960, so the canvas's lower-left corner sits at world
            // 0,0. A layer child at local 0,0 with a child at local (0, 450) therefore ends at
            // world (540, 1410).
            Size(canvasGo, 1080, 1920).localPosition = new Vector3(540, 960, 0);
            Canvas canvas = canvasGo.AddComponent<Canvas>();
            // These managers all share the canvas object, so GetComponent on the canvas reaches
            // any of them.
            canvasGo.AddComponent<NetWorkManager>();
            GameController gc = canvasGo.AddComponent<GameController>();
            canvasGo.AddComponent<PVPManager>();
            AudioManager audio = canvasGo.AddComponent<AudioManager>();
            FriendBattleController friendBattle = canvasGo.AddComponent<FriendBattleController>();
            canvasGo.AddComponent<LogManager>();
            Transform ct = canvasGo.transform;

            // The home layer is built active, as is the pop-up panel below; every other layer
            // starts hidden.
            HomeLayerController home = Layer<HomeLayerController>(ct, "HomeLayer", true);
            // These GameController fields are set before Fill(home), so their pictures sit inside
            // the home layer. gc is filled only at the end, when these fields are already set, so
            // Fill skips them.
            gc.homeFacebookBtnGo = Pic(home, "homeFacebookBtnGo");
            gc.wifiCircleImageTf = Pic(home, "wifiCircleImageTf").transform;
            gc.wifiCloseImageTf = Pic(home, "wifiCloseImageTf").transform;
            gc.wifiImageTf = Pic(home, "wifiImageTf").transform;
            Fill(home);

            // The mapping sends fields to containers by name: a field starting with playerTwoIcon
            // goes under playerIconGo, and playerIconGo itself goes under playerTwoGo. playerTwoGo
            // maps to its own name, which Fill treats as no parent. Names the mapping does not
            // match get null and stay directly on the layer.
            MatchLayerController match = Layer<MatchLayerController>(ct, "MatchLayer", false);
            Fill(match, f => f == "playerIconGo" || f == "nationalFlagGo" ? "playerTwoGo"
                : f.StartsWith("playerOne") ? "playerOneGo" : f.StartsWith("playerTwoIcon") ? "playerIconGo"
                : f.StartsWith("playerTwoNationFlag") ? "nationalFlagGo" : f.StartsWith("playerTwo") ? "playerTwoGo"
                : f.StartsWith("matchPlayerIcon") || f.StartsWith("playerTop") || f.StartsWith("playerBottom") ? "matchPlayerIconContainerGo"
                : f.StartsWith("matchFlag") || f.StartsWith("flag") && f.EndsWith("Tf") ? "matchNationalFlagContainerGo" : null);
            // The rolling icons climb from the bottom reference to the top one.
            match.playerTopReferencePointTf.localPosition = match.flagTopReferencePointTf.localPosition = new Vector3(0, 200, 0);
            // The bottom references and the second icons share y = -200, 400 below the top
            // references at y = 200, so each second icon starts at its bottom reference.
            match.playerBottomReferencePointTf.localPosition = match.flagBottomReferencePointTf.localPosition = new Vector3(0, -200, 0);
            match.matchPlayerIcon2Tf.localPosition = match.matchFlagIcon2Tf.localPosition = new Vector3(0, -200, 0);

            DailyChallengeLayerController daily = Layer<DailyChallengeLayerController>(ct, "DailyChallengeLayer", false);
            Transform calendar = Child(daily, "Calendar").transform;
            // One cell per day, Day1 to Day31; cell i is named Day(i+1), so index 0 holds Day1.
            daily.dayItemTfArr = new Transform[31];
            for (int i = 0; i < 31; i++)
            {
                GameObject day = Child(calendar, "Day" + (i + 1));
                Label(day, "DayText");
                // The three medals and the lock start hidden inside each day cell.
                foreach (string name in new[] { "EasyMedal", "MediumMedal", "HardMedal", "Lock" }) Pic(day, name, false);
                daily.dayItemTfArr[i] = day.transform;
            }
            // The selected date text and every field ending in MedalGo are placed inside
            // difficultyPanelGo.
            Fill(daily, f => f == "selectedDateText" || f.EndsWith("MedalGo") ? "difficultyPanelGo" : null);

            GameLayerController game = Layer<GameLayerController>(ct, "GameLayer", false);
            // The popup controller shares the game layer's object, so both are active or hidden
            // together.
            SelectedWordPopupController popup = game.gameObject.AddComponent<SelectedWordPopupController>();
            game.camera = camera;
            game.canvas = canvas;

            // The board in the upper part, the letter wheel below it.
            GameObject answerGo = Child(game, "AnswerContainer", 1080, 768);
            // The game layer is centred on the canvas, so local y 450 puts the board's centre at
            // world y 960 + 450 = 1410.
            answerGo.transform.localPosition = new Vector3(0, 450, 0);
            AnswerContainerController answer = answerGo.AddComponent<AnswerContainerController>();
            // Board cells are 100 square, while wheel blocks are 150.
            answer.answerBlockPrefab = Block("AnswerBlock", 100);
            Fill(answer);
            GameObject wheelGo = Child(game, "ControlContainer", 600, 600);
            // World y 960 - 500 = 460, below the board.
            wheelGo.transform.localPosition = new Vector3(0, -500, 0);
            ControlContainerController wheel = wheelGo.AddComponent<ControlContainerController>();
            wheel.blockSlotPrefab = Prefab("BlockSlot", 150, 150);
            wheel.blockPrefab = Block("Block", 150);
            // Only the wheel's block prefab gets a BlockController; Session's Swipe finds blocks
            // by that component's letter.
            wheel.blockPrefab.AddComponent<BlockController>();
            Fill(wheel);
            // The cast matches Size, which already treats every transform built here as a
            // RectTransform.
            game.blockRTf = (RectTransform)wheel.blockPrefab.transform;
            // The tutorial hand moves between the slots, so it shares their frame.
            game.handImageGo = Pic(wheelGo, "handImageGo", false);

            GameObject lineGo = Child(game, "DrawLine");
            // DrawLine's renderer is the LineRenderer on the same object.
            lineGo.AddComponent<DrawLine>().lineRenderer = lineGo.AddComponent<LineRenderer>();

            // The swiped word: a background that grows by one slot per letter.
            GameObject popupBg = Pic(game, "SelectedWordPopup", false);
            // With no letters the background is 40 by 100; its nine 80-square letter slots are
            // children and all start hidden.
            Size(popupBg, 40, 100);
            var slots = new Transform[9];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Child(popupBg, "Letter" + i, 80, 80, false).transform;
                slots[i].gameObject.AddComponent<Image>();
            }
            // The game layer and the popup controller get the same background and the same slot
            // array, so changes made through either are seen by both.
            game.selectedWordPopupBgGo = popup.selectedWordPopupBgGo = popupBg;
            game.selectedWordPopupImageTfArr = popup.selectedWordPopupImageTfArr = slots;
            popup.selectedWordContainerImage = popupBg.GetComponent<Image>();

            // Built under the game layer instead of the canvas, so it is hidden whenever the game
            // layer is.
            SettlemenPanelController settle = Layer<SettlemenPanelController>(game.transform, "SettlemenPanel", false);
            settle.winPanelGo = game.winPanelGo = ResultPanel(settle, "WinPanel");
            settle.losePanelGo = game.losePanelGo = ResultPanel(settle, "LosePanel");
            settle.dailyPanelGo = ResultPanel(settle, "DailyPanel");
            // Each panel's Animator was added in ResultPanel, so these lookups find one.
            settle.winPanelAnimator = settle.winPanelGo.GetComponent<Animator>();
            settle.losePanelAnimator = settle.losePanelGo.GetComponent<Animator>();
            settle.dailyPanelAnimator = settle.dailyPanelGo.GetComponent<Animator>();
            // The Facebook buttons are children of their result panels and are shown when those
            // panels are.
            gc.winFacebookBtnGo = Pic(settle.winPanelGo, "winFacebookBtnGo");
            gc.lostFacebookBtnGo = Pic(settle.losePanelGo, "lostFacebookBtnGo");
            // Fields starting with win, lose or daily go inside their result panel.
            // rematchFeedBack is tested before rematch because every such name also starts with
            // rematch.
            Fill(settle, f => f.StartsWith("win") ? "winPanelGo" : f.StartsWith("lose") ? "losePanelGo" : f.StartsWith("daily") ? "dailyPanelGo"
                : f.StartsWith("rematchFeedBack") ? "rematchFeedBackPanel" : f.StartsWith("rematch") ? "rematchPanel" : null);
            // The fields are fetched by names built from side: for side "win" the bar reads
            // winPlayerOneLevelProgessBarImage and the others. The Fill just above made them under
            // winPanelGo, and the Progess in their names made them filled images.
            foreach (string side in new[] { "win", "lose", "daily" })
            {
                var bar = ((GameObject)Get(settle, side + "PanelGo")).GetComponent<SettlemenProgressBarController>();
                bar.playerOneProgressBarImage = (Image)Get(settle, side + "PlayerOneLevelProgessBarImage");
                bar.playerTwoProgressBarImage = (Image)Get(settle, side + "PlayerTwoLevelProgessBarImage");
                bar.playerOneText = (Text)Get(settle, side + "PlayerOneLevelText");
                bar.playerTwoText = (Text)Get(settle, side + "PlayerTwoLevelText");
                // Runs after the bar's four fields are set, so only its remaining fields get
                // placeholders.
                Fill(bar, f => f.StartsWith("myEmoji") ? "myEmojiDialogGo" : f.StartsWith("opponentEmoji") ? "opponentEmojiDialogGo" : null);
                // The daily panel has no second player.
                if (side == "daily") bar.playerTwoProgressBarImage.gameObject.SetActive(false);
            }
            game.settlemenPanelGo = settle.gameObject;

            RankLayerController rank = Layer<RankLayerController>(ct, "RankLayer", false);
            // The layer's scroll area, 1080 by 1000.
            rank.scrollViewTf = Child(rank, "ScrollView", 1080, 1000).transform;
            rank.worldScrollViewPrefab = ScrollView("WorldScrollView");
            rank.countryScrollViewPrefab = ScrollView("CountryScrollView");
            rank.friendScrollViewPrefab = ScrollView("FriendScrollView");
            // rankLayerItmePrefab keeps its name as the controller declares it.
            rank.rankLayerItmePrefab = RankItem("RankItem");
            rank.rankLayerBlankItemPrefab = RankItem("RankBlankItem");
            // The header row starts blank; the pool may later reuse it as a player row.
            foreach (Image image in rank.rankLayerBlankItemPrefab.GetComponentsInChildren<Image>(true)) image.sprite = null;
            // Runs after the prefabs are set, so only the layer's remaining fields get
            // placeholders.
            Fill(rank);

            InviteFriendsLayerController invite = Layer<InviteFriendsLayerController>(ct, "InviteFriendsLayer", false);
            // A ScrollView child with a Content child inside it, both 1080 by 1400; the layer adds
            // its items under that Content.
            invite.scrollViewContentTf = Child(Child(invite, "ScrollView", 1080, 1400), "Content", 1080, 1400).transform;
            GameObject friendItem = Prefab("InviteFriendItem", 1080, 150);
            // The item prefab is filled before it is handed over, so the placeholders are part of
            // the prefab.
            Fill(friendItem.AddComponent<InviteFriendsLayerItemController>());
            invite.inviteFriendsLayerItemPrefab = friendItem;
            // Fields starting with feedBackPanel go inside feedBackPanelGo.
            Fill(invite, f => f.StartsWith("feedBackPanel") ? "feedBackPanelGo" : null);

            ProfileLayerController profile = Layer<ProfileLayerController>(ct, "ProfileLayer", false);
            // Set before Fill(profile), so this button lives in the profile layer.
            gc.profileFacebookBtnGo = Pic(profile, "profileFacebookBtnGo");
            Fill(profile);

            HowToPlayLayerController howToPlay = Layer<HowToPlayLayerController>(ct, "HowToPlayLayer", false);
            // Its ScrollRect sits beside it, so a drag reaches both; the content is three pages wide.
            ScrollRect pages = howToPlay.gameObject.AddComponent<ScrollRect>();
            pages.vertical = false;
            // The content is 3 × 1080 = 3240 wide, one page per dot, and can only scroll sideways.
            pages.content = Size(Child(howToPlay, "Content"), 3 * 1080, 1920);
            howToPlay.scrollRect = pages;
            howToPlay.howToPlayGo = howToPlay.gameObject;
            // Dots are named Dot0 to Dot2, and each one's Image fills one element of imageArray.
            howToPlay.imageArray = Enumerable.Range(0, 3).Select(i => Pic(howToPlay, "Dot" + i).GetComponent<Image>()).ToArray();
            Fill(howToPlay);
            // Runs after Fill, so the sprites Fill gave buttonOn and buttonOff are in place. The
            // first dot shows the on sprite and the other two the off sprite.
            for (int i = 0; i < 3; i++) howToPlay.imageArray[i].sprite = i == 0 ? howToPlay.buttonOn : howToPlay.buttonOff;

            SettingLayerController setting = Layer<SettingLayerController>(ct, "SettingLayer", false);
            gc.settingFacebookBtnGo = Pic(setting, "settingFacebookBtnGo");
            // The on and off icons are looked up by the names ToggleWithIcons gave them.
            setting.soundToggle = ToggleWithIcons(setting, "soundToggle", "SoundOn", "SoundOff");
            setting.soundToggleOn = setting.soundToggle.transform.Find("SoundOn").gameObject;
            setting.soundToggleOff = setting.soundToggle.transform.Find("SoundOff").gameObject;
            // The listener fires on later changes to isOn, not for the true value set at build
            // time.
            setting.soundToggle.onValueChanged.AddListener(setting.OnSoundValueChange);
            // Only the sound toggle gets a MyToggle, filled with its own placeholders.
            Fill(setting.soundToggle.gameObject.AddComponent<MyToggle>());
            setting.musicToggle = ToggleWithIcons(setting, "musicToggle", "MusicOn", "MusicOff");
            setting.musicToggleOn = setting.musicToggle.transform.Find("MusicOn").gameObject;
            setting.musicToggleOff = setting.musicToggle.transform.Find("MusicOff").gameObject;
            setting.musicToggle.onValueChanged.AddListener(setting.OnMusicValueChange);
            // The settings layer refers to the same how-to-play layer the canvas holds.
            setting.howToPlayPanelGo = howToPlay.gameObject;
            Fill(setting);

            RatePanelController rate = Layer<RatePanelController>(ct, "RatePanel", false);

            // Built active but without a background picture, so it shows nothing itself; its three
            // dialog panels start hidden.
            PopUpPanelController pop = Layer<PopUpPanelController>(ct, "PopUpPanel", true, false);
            pop.oneButtonPanel = Pic(pop, "OneButtonPanel", false);
            pop.TwoButtonPanel = Pic(pop, "TwoButtonPanel", false);
            pop.waittingPanel = Pic(pop, "WaittingPanel", false);
            // Animators are added here, so the Fill below finds the animator fields set.
            pop.oneButtonPanelAnimator = pop.oneButtonPanel.AddComponent<Animator>();
            pop.twoButtonPanelAnimator = pop.TwoButtonPanel.AddComponent<Animator>();
            pop.waittingPanelAnimator = pop.waittingPanel.AddComponent<Animator>();
            // Prefixes are in lower case, but the two-button target is the field TwoButtonPanel,
            // which Get finds by that exact name.
            Fill(pop, f => f.StartsWith("oneButtonPanel") ? "oneButtonPanel" : f.StartsWith("twoButtonPanel") ? "TwoButtonPanel"
                : f.StartsWith("waitting") ? "waittingPanel" : null);

            // The game layer's own quit and opponent-left handlers hide the two-button dialog.
            game.popUpPanelGo = game.opponentLeavePopUpPanelGo = pop.TwoButtonPanel;
            // The rate and how-to-play references point at the canvas layers built above.
            game.ratePanelGo = rate.gameObject;
            game.howToPlayPanelGo = howToPlay.gameObject;
            // Emoji fields go into their dialogs, the guidance tips text into
            // noviceGuidancePopUp1Go, and the player fields and scoreText into battleTitleGo.
            Fill(game, f => f.StartsWith("myEmoji") ? "myEmojiDialogGo" : f.StartsWith("opponentEmoji") ? "opponentEmojiDialogGo"
                : f == "noviceGuidanceTipsText" ? "noviceGuidancePopUp1Go"
                : f.StartsWith("playerOne") || f.StartsWith("playerTwo") || f == "scoreText" ? "battleTitleGo" : null);
            // Read after Fill(game), so the popup gets the same array, four sprites when Fill made
            // it.
            popup.selectedWordPopupBgSprite = game.selectedWordPopupBgSprite;

            // The layer references are set before Fill(gc), so they are kept and only the rest get
            // placeholders.
            gc.homeLayerGo = home.gameObject;
            gc.matchLayerGo = match.gameObject;
            gc.dailyChallengeLayerGo = daily.gameObject;
            gc.gameLayerGo = game.gameObject;
            gc.rankLayerGo = rank.gameObject;
            gc.inviteFriendsLayerGo = invite.gameObject;
            gc.profileLayerGo = profile.gameObject;
            gc.settingLayerGo = setting.gameObject;
            gc.howToPlayLayerGo = howToPlay.gameObject;
            gc.howToPlayLayerController = howToPlay;
            // gc is filled last, after every object it points at exists.
            Fill(gc);
            Fill(audio);
            // Fields starting with receiveInvitePanel or feedBackPanel go inside those panels.
            Fill(friendBattle, f => f.StartsWith("receiveInvitePanel") ? "receiveInvitePanelGo" : f.StartsWith("feedBackPanel") ? "feedBackPanelGo" : null);

            // Only the camera and the canvas are switched on; Prefabs stays inactive, so its
            // children never become active in the hierarchy.
            Activate(cameraGo, canvasGo);
        }

        // Gives every inspector field still empty a blank of its type: a child named after the
        // field (with that component), or an asset named after it; GameObject fields come first,
        // so parentOf can put other placeholders inside them.
        static void Fill(Component c, Func<string, string> parentOf = null)
        {
            // Fields are gathered from the concrete type up to MonoBehaviour, and each base type's
            // fields are inserted at the front, so base fields come before derived ones.
            var fields = new List<FieldInfo>();
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // DeclaredOnly stops each level from listing inherited fields again. A field
                // qualifies when it is public or marked SerializeField, is not HideInInspector,
                // and is not in SetByCode.
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector)) && !SetByCode.Contains(f.Name)));
            }
            // OrderBy puts false before true and keeps the order within each group, so GameObject
            // fields are filled first, in declaration order.
            foreach (FieldInfo f in fields.OrderBy(f => f.FieldType != typeof(GameObject)))
            {
                // For arrays, the element type decides what each placeholder is.
                Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                object value = f.GetValue(c);
                // Skips non-Unity types and fields already set: a non-empty array, or an object
                // whose Unity boolean conversion is true. A destroyed object counts as unset.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || (value is Array a ? a.Length > 0 : (UnityEngine.Object)value)) continue;
                string parentField = parentOf?.Invoke(f.Name);
                // A mapped parent must be a public GameObject field that is already set. A mapping
                // to the field's own name, or to null, leaves the component's own object as the
                // parent.
                Transform parent = parentField != null && parentField != f.Name ? ((GameObject)Get(c, parentField)).transform : c.transform;
                if (!f.FieldType.IsArray)
                {
                    f.SetValue(c, Blank(type, f.Name, parent));
                    continue;
                }
                // Array fields need an entry in ArrayNames, whose names fix both the length and
                // each element's name; for example, touchWordBlockClipArr gets nine clips,
                // touchWordBlockClip0 to touchWordBlockClip8.
                if (!ArrayNames.TryGetValue(f.Name, out string[] names)) throw new InvalidOperationException("no size for " + f.Name);
                Array array = Array.CreateInstance(type, names.Length);
                for (int i = 0; i < names.Length; i++) array.SetValue(Blank(type, names[i], parent), i);
                f.SetValue(c, array);
            }
        }

        /// <summary>
        /// Assets come first and ignore parent; every other result is a new child of parent.
        /// </summary>
        static UnityEngine.Object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(Sprite)) return Art(name);
            // A clip with zero samples, one channel, 44100 Hz, not streamed.
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 0, 1, 44100, false);
            if (type == typeof(Material)) return new Material { name = name };
            // The check uses the field or element name and ignores case: receiveInvitePanelGo
            // matches Panel and starts hidden, and a name containing Mask matches mask.
            bool shown = !HiddenAtStart.IsMatch(name);
            // Objects and image-like transforms show a picture named after them when active.
            if (type == typeof(GameObject)) return Pic(parent, name, shown);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A Transform field with Image or Btn in its name gets a picture; any other gets
                // an empty 100-square child.
                return (name.Contains("Image") || name.Contains("Btn") ? Pic(parent, name, shown) : Child(parent, name, 100, 100, shown)).transform;
            }
            // Any other component type gets a new child that carries that component.
            Component c = Child(parent, name).AddComponent(type);
            // Progress bars become filled images so their fillAmount shows; "rogress" catches both
            // Progress and progress.
            if (c is Image image && (name.Contains("Progess") || name.Contains("rogress"))) image.type = Image.Type.Filled;
            return c;
        }

        // A full-screen layer or panel with its background picture and Animator (the panels'
        // close reads it); its "animator" field is that Animator.
        static T Layer<T>(Transform parent, string name, bool active, bool background = true) where T : Component
        {
            // With a background the layer is a picture, otherwise a plain child; either way it is
            // then sized to the full 1080 by 1920.
            GameObject go = background ? Pic(parent, name, active) : Child(parent, name, 1080, 1920, active);
            Size(go, 1080, 1920);
            Animator animator = go.AddComponent<Animator>();
            T c = go.AddComponent<T>();
            // Only a public instance field named animator is found; types without one keep no
            // reference, and the ?. skips the call.
            typeof(T).GetField("animator")?.SetValue(c, animator);
            return c;
        }

        // The win, lose and daily result panels: the bars fill when the entry clip has played.
        static GameObject ResultPanel(Component settle, string name)
        {
            // Each result panel is a hidden picture inside the settlement panel.
            GameObject go = Pic(settle, name, false);
            go.AddComponent<Animator>();
            go.AddComponent<SettlemenProgressBarController>();
            // Half a second after each enable, ProgressBarAdd is called on any component of the
            // panel that has it, here the SettlemenProgressBarController added above.
            ClipEvent clipEvent = go.AddComponent<ClipEvent>();
            clipEvent.method = "ProgressBarAdd";
            clipEvent.time = 0.5f;
            // A panel shown again first ends the level-up effect of its last showing.
            go.AddComponent<ClipEvent>().method = "CloseParticle";
            return go;
        }

        static Toggle ToggleWithIcons(Component parent, string name, string on, string off)
        {
            GameObject go = Child(parent, name);
            Toggle toggle = go.AddComponent<Toggle>();
            // Unity's toggles start on; the settings layer sets them from the stored state.
            toggle.isOn = true;
            // The on icon starts shown and the off icon hidden, matching isOn = true.
            Pic(go, on);
            Pic(go, off, false);
            return toggle;
        }

        // A letter block or board cell: Image, Animator and a child Text with the letter.
        static GameObject Block(string name, float size)
        {
            GameObject go = Prefab(name, size, size);
            go.AddComponent<Image>();
            go.AddComponent<Animator>();
            // The letter's Text is the child named Letter.
            Label(go, "Letter");
            return go;
        }

        // A rank list: kept inactive, as RankLayerController opens each clone once its list came.
        static GameObject ScrollView(string name)
        {
            GameObject go = Prefab(name, 1080, 1000);
            go.SetActive(false);
            PooledScrollRect scroll = go.AddComponent<PooledScrollRect>();
            scroll.horizontal = false;
            scroll.viewport = Size(Child(go, "Viewport"), 1080, 1000);
            // The content starts 1080 wide and 0 high.
            scroll.content = Size(Child(scroll.viewport, "Content"), 1080, 0);
            // With the pivot at the top-left corner, a change in content height keeps the top edge
            // fixed, so added rows extend downward.
            scroll.viewport.pivot = scroll.content.pivot = new Vector2(0, 1);
            return go;
        }

        static GameObject RankItem(string name)
        {
            GameObject go = Prefab(name, 1080, 100);
            ((RectTransform)go.transform).pivot = new Vector2(0, 1);
            // The medal image goes inside medalImageGo, which is filled first because it is a
            // GameObject field.
            Fill(go.AddComponent<RankLayerItemController>(), f => f == "medalImage" ? "medalImageGo" : null);
            return go;
        }

        /// <summary>
        /// Every prefab is a child of the inactive holder, sized w by h.
        /// </summary>
        static GameObject Prefab(string name, float w, float h) { return Child(prefabs, name, w, h); }

        static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            // Inactive from creation, so nothing added to it starts until Activate.
            go.SetActive(false);
            return go;
        }

        static void Activate(params GameObject[] roots)
        {
            foreach (GameObject go in roots) go.SetActive(true);
        }

        static GameObject Child(object parent, string name, float w = 100, float h = 100, bool active = true)
        {
            GameObject go = new GameObject(name);
            // The parent is either a GameObject or a Component; with worldPositionStays false, the
            // child sits at local zero, its parent's origin.
            go.transform.SetParent(parent is GameObject p ? p.transform : ((Component)parent).transform, false);
            Size(go, w, h);
            // A child whose own flag is on stays inactive in the hierarchy while any ancestor is
            // off.
            go.SetActive(active);
            return go;
        }

        static GameObject Pic(object parent, string name, bool active = true)
        {
            GameObject go = Child(parent, name, 100, 100, active);
            // The sprite carries the object's name, so ScreenPrinter prints that name in brackets.
            go.AddComponent<Image>().sprite = Art(name);
            return go;
        }

        static Text Label(object parent, string name) { return Child(parent, name).AddComponent<Text>(); }

        static RectTransform Size(object go, float w, float h)
        {
            // Accepts a GameObject or a Component and returns the transform it sized, so calls can
            // be chained.
            var rt = (RectTransform)(go is GameObject g ? g.transform : ((Component)go).transform);
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        static Sprite Art(string name)
        {
            // A 1×1 texture is enough, because only the sprite's name is read back.
            Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Reads public instance fields only; an unknown name gives null.
        /// </summary>
        static object Get(object o, string field) { return o.GetType().GetField(field)?.GetValue(o); }

        /// <summary>
        /// For example, Numbered("playerMatchIcon", 7) gives playerMatchIcon0 to playerMatchIcon6.
        /// </summary>
        static string[] Numbered(string prefix, int n) { return Enumerable.Range(0, n).Select(i => prefix + i).ToArray(); }
    }

    /// <summary>
    /// Stands in for an event at the end of an object's entry clip: each time the object is shown,
    /// it calls that public method of the object's components once the clip has played.
    /// </summary>
    public class ClipEvent : MonoBehaviour
    {
        /// <summary>
        /// Name of the public method with no parameters to call.
        /// </summary>
        public string method;
        /// <summary>
        /// Seconds to wait after each enable; 0 means the shortest wait.
        /// </summary>
        public float time;

        /// <summary>
        /// OnEnable runs each time the object becomes active in the hierarchy, so each showing
        /// starts a new wait. Deactivating the object stops its coroutines, so a panel hidden
        /// before time is up does not fire.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(Fire());
        }

        IEnumerator Fire()
        {
            yield return new WaitForSeconds(time);
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                // Every MonoBehaviour on the object is asked, this ClipEvent included; each one
                // with a public method of that name and no parameters has it called once.
                mb.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(mb, null);
            }
        }
    }
}
