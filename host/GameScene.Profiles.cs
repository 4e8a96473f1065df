// The game scene's profile screens: the save slots' wiring and delete mode, the new-profile panel, the hub (the
// ship's command room) and the settings panel reached from the save-slot screen (sound toggles and language).
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        // The game's audio mixer: the settings toggles set "<setting>Volume" on it.
        public static AudioMixer SettingsMixer;
        /// <summary>
        /// Holds the delete-mode component on the grey button under the save slots; BuildSlots sets
        /// it and then fills its deleteButtons and saveButtons arrays, pairing delete button i with
        /// slot i.
        /// </summary>
        public static deleteAccountButton SlotDeleteMode;
        /// <summary>
        /// Holds the createStarseekerButton on the new-profile OK button; BuildNewProfile sets it
        /// and adds its SaveValues as the first of OK's click listeners.
        /// </summary>
        public static createStarseekerButton CreateProfileButton;

        // Layout helpers of this file.
        static class ProfileKit
        {
            /// <summary>
            /// A neutral grey used for plain buttons and as the delete-mode button's normal colour,
            /// so the button returns to its built colour when delete mode ends.
            /// </summary>
            public static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);

            /// <summary>
            /// Sets the button's local position and its RectTransform size, defaulting to 220 by
            /// 90. It returns the same button, so it can wrap a StyledButton call in one
            /// expression.
            /// </summary>
            public static buttonScript Place(buttonScript button, float x, float y, float w = 220, float h = 90)
            {
                button.transform.localPosition = new Vector3(x, y, 0);
                ((RectTransform)button.transform).sizeDelta = new Vector2(w, h);
                return button;
            }

            /// <summary>
            /// Adds a movePanel from one panel to another, linked to the shared PuppeteerObject.
            /// The caller still has to add its Press to a click event. The target may be null here
            /// and filled in later by an AfterBuild action, as OK and Launch do with CutscenePanel.
            /// </summary>
            public static movePanel Mover(GameObject go, GameObject from, GameObject to)
            {
                var move = go.AddComponent<movePanel>();
                move.currentPanel = from;
                move.nextPanel = to;
                move.puppeteerObject = PuppeteerObject;
                return move;
            }

            // A cutscene button's trigger (its panels are linked in AfterBuild).
            public static triggerCutscene Cutscene(GameObject go, string type)
            {
                // Only the cutscene type and puppeteer are set here; cutscenePanelObject and
                // afterCutscenePanel stay unset until AfterBuild.
                var trigger = go.AddComponent<triggerCutscene>();
                trigger.cutsceneType = type;
                trigger.puppeteerObject = PuppeteerObject;
                return trigger;
            }

            /// <summary>
            /// Returns the label's GameObject rather than its Text, because the hub's fields take
            /// GameObjects.
            /// </summary>
            public static GameObject Label(string name, Transform parent, float x, float y)
            {
                Text text = SceneKit.Label(name, parent);
                text.transform.localPosition = new Vector3(x, y, 0);
                return text.gameObject;
            }
        }

        // Each slot picks its save and moves on; a delete-mode button slides a delete button beside each slot.
        static partial void BuildSlots()
        {
            // Each slot's listeners run in the order added: the click sound first, then
            // SwitchSaveData.
            foreach (selectPlayerButton slot in SlotButtons)
            {
                Button button = slot.GetComponent<Button>();
                button.onClick.AddListener(slot.GetComponent<buttonScript>().ClickSound);
                button.onClick.AddListener(slot.SwitchSaveData);
            }
            // The panel links are deferred, so they read NewProfilePanel, HubPanel and PlanetPanel
            // when AfterBuild runs rather than now, when those fields may still be unset.
            AfterBuild.Add(() =>
            {
                foreach (selectPlayerButton slot in SlotButtons)
                {
                    slot.panelNew = NewProfilePanel;
                    slot.panelHub = HubPanel;
                    slot.panelNewPlanet = PlanetPanel;
                }
            });

            // Both arrays are sized 3 and the loop below indexes SlotButtons[0] to [2].
            // SlotButtons must therefore have at least three entries, and only the first three get
            // delete buttons.
            var deleteButtons = new GameObject[3];
            var saveButtons = new GameObject[3];
            buttonScript modeButton = StyledButton("DeleteModeButton", SlotPanel.transform, "UI_BUTTON_DELETESTARSEEKER", ProfileKit.Grey);
            ProfileKit.Place(modeButton, 0, -320, 300);
            // The mode button's click calls the component's Press; what Press does with the arrays
            // assigned at the end of this method is left to deleteAccountButton.
            SlotDeleteMode = modeButton.gameObject.AddComponent<deleteAccountButton>();
            SlotDeleteMode.normalColour = ProfileKit.Grey;
            SlotDeleteMode.deleteColour = new Color(0.85f, 0.2f, 0.2f, 1f);
            modeButton.GetComponent<Button>().onClick.AddListener(SlotDeleteMode.Press);
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = SlotButtons[i].gameObject;
                saveButtons[i] = slot;
                // Off screen (x 10000) until delete mode slides it in beside its slot.
                buttonScript del = StyledButton("Delete" + i, SlotPanel.transform, "UI_BUTTON_DELETE", SlotDeleteMode.deleteColour);
                // Each delete button is 140 wide and takes its slot's y, so sliding it in only
                // needs a change of x.
                ProfileKit.Place(del, 10000, slot.transform.localPosition.y, 140);
                var delete = del.gameObject.AddComponent<deleteSave>();
                // The save number is the slot's index i in SlotButtons, matching
                // correspondingPlayerButton, which is that same slot.
                delete.playerSaveNumber = i;
                delete.puppeteerObject = PuppeteerObject;
                delete.deleteButton = SlotDeleteMode.gameObject;
                delete.correspondingPlayerButton = slot;
                del.GetComponent<Button>().onClick.AddListener(delete.DeleteSave);
                deleteButtons[i] = del.gameObject;
            }
            // These arrays are assigned only after the loop, once all three entries are filled.
            SlotDeleteMode.deleteButtons = deleteButtons;
            SlotDeleteMode.saveButtons = saveButtons;
        }

        // Generated name, hand, colour; OK (off screen until a colour is picked) writes the profile, plays the opening cutscene, then planet choice.
        static partial void BuildNewProfile()
        {
            // The panel carries both newStarseeker (the name generator) and newStarseekerScreen
            // (the reset logic); both are fetched from it below.
            UIpanel panel = Panel("NewProfilePanel", typeof(newStarseeker), typeof(newStarseekerScreen));
            panel.isNewStarseeker = true;
            NewProfilePanel = panel.gameObject;
            Transform t = NewProfilePanel.transform;
            Term("Title", t, "UI_TITLE_NEWSTARSEEKER").transform.localPosition = new Vector3(0, 330, 0);
            Text name = SceneKit.Label("NameText", t);
            name.transform.localPosition = new Vector3(0, 240, 0);

            buttonScript ok = StyledButton("NewProfileOK", t, "UI_BUTTON_OK", new Color(0.3f, 0.75f, 0.35f, 1f));
            ProfileKit.Place(ok, 10000, -300);
            CreateProfileButton = ok.gameObject.AddComponent<createStarseekerButton>();
            CreateProfileButton.textObject = name.gameObject;
            CreateProfileButton.puppeteerObject = PuppeteerObject;
            // ConvertAll builds a new array of the slots' GameObjects at this moment, so the OK
            // button keeps its own array rather than SlotButtons itself.
            CreateProfileButton.playerButtons = Array.ConvertAll(SlotButtons, s => s.gameObject);
            // OK plays the opening cutscene (launch from Earth; it marks the tutorial as begun), then planet choice.
            movePanel okMove = ProfileKit.Mover(ok.gameObject, NewProfilePanel, null);
            triggerCutscene opening = ProfileKit.Cutscene(ok.gameObject, "openingCutscene");
            AfterBuild.Add(() =>
            {
                // The chained assignment gives the move and the cutscene trigger the same
                // CutscenePanel.
                okMove.nextPanel = opening.cutscenePanelObject = CutscenePanel;
                opening.afterCutscenePanel = PlanetPanel;
            });

            var gen = NewProfilePanel.GetComponent<newStarseeker>();
            gen.okButton = ok.gameObject;
            gen.nameText = name.gameObject;
            // Word pools for the generated name; how they are combined is up to newStarseeker.
            gen.firstNames = new[] { "Ada", "Bram", "Cleo", "Dara", "Emil", "Freya", "Gus", "Ines", "Juno", "Kai", "Lena", "Milo" };
            gen.SpaceNouns = new[] { "star", "comet", "moon", "nova", "nebula", "orbit", "quasar", "pulsar" };
            gen.AnimalNouns = new[] { "fox", "owl", "otter", "hare", "lynx", "heron", "badger", "wren" };
            gen.ranks = new[] { "Cadet", "Ensign", "Pilot", "Captain", "Commander" };
            gen.alienNames = new[] { "Zorvak", "Quil", "Ixa", "Thrum", "Vell", "Oona", "Kreb", "Yalu" };
            gen.jobs = new[] { "rider", "keeper", "gardener", "seeker", "runner", "watcher" };
            gen.relation = new[] { "son", "daughter", "child", "keeper", "friend" };
            // gen.UpdateName is passed to StyledButton as the button's action; the button sits at
            // the name's height (y 240), 360 to its right, and is 180 wide.
            ProfileKit.Place(StyledButton("NewName", t, "UI_BUTTON_NEWNAME", ProfileKit.Grey, gen.UpdateName), 360, 240, 180);

            // Hands: the highlight sits under the chosen one; right (0) is the default.
            Term("HandLabel", t, "UI_LEADINGHAND").transform.localPosition = new Vector3(-380, 100, 0);
            Image highlight = SceneKit.Picture("HandHighlight", t);
            ((RectTransform)highlight.transform).sizeDelta = new Vector2(240, 110);
            buttonScript left = ProfileKit.Place(StyledButton("LeftHand", t, "UI_HAND_LEFT", ProfileKit.Grey), -120, 100);
            buttonScript right = ProfileKit.Place(StyledButton("RightHand", t, "UI_HAND_RIGHT", ProfileKit.Grey), 120, 100);
            // The highlight starts under the right-hand button (x 120), matching right as the
            // default hand.
            highlight.transform.localPosition = new Vector3(right.transform.localPosition.x, 100, 0);
            foreach (buttonScript hand in new[] { left, right })
            {
                var change = hand.gameObject.AddComponent<changeHand>();
                // Right maps to hand 0 and left to hand 1; each hand button moves the shared
                // highlight and can reach the OK button.
                change.primaryHand = hand == right ? 0 : 1;
                change.highlightObject = highlight.gameObject;
                change.puppeteerObject = PuppeteerObject;
                change.okButton = ok.gameObject;
                hand.GetComponent<Button>().onClick.AddListener(change.Press);
            }

            Term("ColourLabel", t, "UI_COLOUR").transform.localPosition = new Vector3(0, -20, 0);
            // One button per entry in Puppeteer.playerColours, 150 apart from x -375. For example,
            // with six colours the xs run -375, -225, -75, 75, 225, 375, centred on 0; more
            // colours would extend further right.
            int count = Puppeteer.playerColours.Length;
            var colours = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // A null term gives the colour button no label; the colour itself is its style.
                buttonScript colour = ProfileKit.Place(StyledButton("Colour" + i, t, null, Puppeteer.playerColours[i]), -375 + 150 * i, -120, 120, 120);
                var pick = colour.gameObject.AddComponent<colourButton>();
                pick.tick = SceneKit.Picture("Tick", colour.transform).gameObject;
                pick.tick.GetComponent<Image>().sprite = NewSprite("Tick");
                // Every colour button shares this one array while it is still being filled. All
                // entries are set before the loop ends, so a click always sees the full set.
                pick.allColourButtons = colours;
                pick.puppeteerObject = PuppeteerObject;
                pick.colourIndex = i;
                pick.okButton = ok.gameObject;
                colour.GetComponent<Button>().onClick.AddListener(pick.Press);
                colours[i] = colour.gameObject;
            }
            // The screen gets the same name text, colour buttons and OK button, so
            // clearNewStarseekerScreen can reset them.
            var screen = NewProfilePanel.GetComponent<newStarseekerScreen>();
            screen.textObject = name.gameObject;
            screen.colours = colours;
            screen.okButton = ok.gameObject;

            // OK: save, clear the screen for next time, start the cutscene and show its panel (as scoreScreen presses a
            // cutscene button: the cutscene's flags are set before its panel comes in); Back: clear and return to the slots.
            Button okButton = ok.GetComponent<Button>();
            okButton.onClick.AddListener(CreateProfileButton.SaveValues);
            okButton.onClick.AddListener(screen.clearNewStarseekerScreen);
            // UnityEvent listeners run in the order added, so the trigger's Press comes after
            // saving and clearing and before the panel move.
            okButton.onClick.AddListener(opening.Press);
            okButton.onClick.AddListener(okMove.Press);
            // Back gets clearNewStarseekerScreen as its StyledButton action, plus a move back to
            // SlotPanel, so an abandoned profile leaves nothing behind.
            buttonScript back = ProfileKit.Place(StyledButton("NewProfileBack", t, "UI_BUTTON_BACK", ProfileKit.Grey, screen.clearNewStarseekerScreen), 427, -300);
            back.GetComponent<Button>().onClick.AddListener(ProfileKit.Mover(back.gameObject, NewProfilePanel, SlotPanel).Press);

            // This diagnostic reports only while the new-profile panel is current. It names the
            // last colour button whose tick alpha is above 0.5, for example "colour ticked:
            // Colour2", or "none" if no tick is visible.
            Lookers.Add(sb =>
            {
                if (Puppeteer.CurrentPanel == null || Puppeteer.CurrentPanel.gameObject != NewProfilePanel) return;
                string ticked = "none";
                foreach (GameObject c in colours)
                    if (c.GetComponent<colourButton>().tick.GetComponent<Image>().color.a > 0.5f) ticked = c.name;
                sb.AppendLine("colour ticked: " + ticked);
            });
        }

        // The ship's command room (capsule backdrop): date, name, rank, stars, planet and completion from the save.
        static partial void BuildHub()
        {
            // The flags hubScreen and environmentType are read by UIpanel; their effect is not set
            // here.
            UIpanel panel = Panel("HubPanel", typeof(hubPanel));
            panel.hubScreen = true;
            panel.environmentType = 1;
            HubPanel = panel.gameObject;
            Transform t = HubPanel.transform;
            var hub = HubPanel.GetComponent<hubPanel>();
            hub.puppeteerObject = PuppeteerObject;
            Text dateText = SceneKit.Label("DateText", t);
            dateText.transform.localPosition = new Vector3(0, 330, 0);
            // A date component on the text presumably fills it; hub.dateText keeps the same
            // object.
            dateText.gameObject.AddComponent<date>();
            hub.dateText = dateText.gameObject;
            hub.nameText = ProfileKit.Label("NameText", t, 0, 250);
            Term("RankLabel", t, "UI_RANK").transform.localPosition = new Vector3(-120, 160, 0);
            hub.rankText = ProfileKit.Label("RankText", t, 120, 160);
            // The star icon is not stored; it only sits beside starText at y 80.
            Picture("StarIcon", t, new Vector3(-120, 80, 0));
            hub.starText = ProfileKit.Label("StarText", t, 120, 80);
            Term("PlanetLabel", t, "UI_PLANET").transform.localPosition = new Vector3(-120, 0, 0);
            hub.planetNameText = ProfileKit.Label("PlanetNameText", t, 120, 0);
            // The 600 by 40 bar and completionText share position (0, -90), so the text lies over
            // the bar.
            Image bar = Picture("CompletionBar", t, new Vector3(0, -90, 0));
            ((RectTransform)bar.transform).sizeDelta = new Vector2(600, 40);
            hub.completionBar = bar.gameObject;
            hub.completionText = ProfileKit.Label("CompletionText", t, 0, -90);

            // Launch: the exit cutscene (out of the capsule onto the surface), then the warning; isHubPlayButton sends a
            // level-0 profile to tutorialPanel, the same warning, whose board starts the tutorial.
            buttonScript launch = ProfileKit.Place(StyledButton("HubLaunch", t, "UI_BUTTON_LAUNCH", new Color(0.3f, 0.75f, 0.35f, 1f)), 200, -280, 300);
            // Built with a null target; AfterBuild points it at CutscenePanel.
            movePanel toCutscene = ProfileKit.Mover(launch.gameObject, HubPanel, null);
            triggerCutscene exit = ProfileKit.Cutscene(launch.gameObject, "exit");
            exit.isHubPlayButton = true;
            // exit.Press is added before toCutscene.Press, so the cutscene is set up before the
            // hub moves to its panel.
            launch.GetComponent<Button>().onClick.AddListener(exit.Press);
            launch.GetComponent<Button>().onClick.AddListener(toCutscene.Press);
            buttonScript museum = ProfileKit.Place(StyledButton("HubMuseum", t, "UI_BUTTON_MUSEUM", ProfileKit.Grey), -200, -280, 300);
            // Museum simply returns from the hub to the save-slot screen.
            museum.GetComponent<Button>().onClick.AddListener(ProfileKit.Mover(museum.gameObject, HubPanel, SlotPanel).Press);
            AfterBuild.Add(() =>
            {
                toCutscene.nextPanel = exit.cutscenePanelObject = CutscenePanel;
                // Both the normal after-cutscene panel and the level-0 tutorial route end on
                // WarningPanel.
                exit.afterCutscenePanel = exit.tutorialPanel = WarningPanel;
                hub.gameplayPanel = GameplayPanel;
                hub.triggerWarningPanel = WarningPanel;
            });
        }

        // Game-wide settings (their keys belong to no slot), reached from the save-slot screen in the museum.
        static partial void BuildSettings()
        {
            // One mixer is shared by every toggle below and read by the diagnostic at the end.
            SettingsMixer = new AudioMixer { name = "MainMixer" };
            // The toggles are built before the panel's UIpanel: each applies its saved setting at boot, before the panel hides.
            SettingsPanel = SceneKit.Ui("SettingsPanel", Canvas, typeof(CanvasGroup));
            Transform t = SettingsPanel.transform;
            Term("Title", t, "UI_TITLE_SETTINGS").transform.localPosition = new Vector3(0, 330, 0);
            Sprite tick = NewSprite("Tick"), cross = NewSprite("Cross");
            // Each name gives a toggle, a term and a mixer parameter. "Music" gives
            // UI_SETTING_MUSIC and MusicVolume, and the same pattern holds for SFX.
            string[] settings = { "Music", "SFX" };
            var toggles = new toggleSettingsVariable[settings.Length];
            for (int i = 0; i < settings.Length; i++)
            {
                // Toggles are stacked from y 180 in steps of 130, so Music sits at 180 and SFX at
                // 50.
                buttonScript button = ProfileKit.Place(StyledButton(settings[i] + "Toggle", t, "UI_SETTING_" + settings[i].ToUpperInvariant(), ProfileKit.Grey), 0, 180 - 130 * i, 400);
                var toggle = button.gameObject.AddComponent<toggleSettingsVariable>();
                toggle.settingName = settings[i];
                toggle.Audio = SettingsMixer;
                toggle.tickImage = tick;
                toggle.crossImage = cross;
                // The tick or cross icon sits at x 160 inside the 400-wide toggle, near its right
                // edge.
                Image icon = SceneKit.Picture("Icon", button.transform);
                icon.transform.localPosition = new Vector3(160, 0, 0);
                toggle.iconObject = icon.gameObject;
                button.GetComponent<Button>().onClick.AddListener(toggle.Press);
                toggles[i] = toggle;
            }
            Panel(SettingsPanel);

            // The language name shows the term UI_LANG_<language>; the arrows step through the list.
            Text language = SceneKit.Label("Language", t);
            language.transform.localPosition = new Vector3(0, -100, 0);
            // Localize sits on the same object as languageToggle, which has the language list and
            // the cursor.
            language.gameObject.AddComponent<Localize>();
            var lang = language.gameObject.AddComponent<languageToggle>();
            lang.languages = new[] { "English", "French", "German", "Spanish" };
            lang.cursorObjectScript = Cursor;
            // The localization list is a new List copy of the same four names in the same order,
            // separate from lang.languages.
            LocalizationManager.Languages = new List<string>(lang.languages);
            // The arrows have no term text, are 100 wide, and sit at x -300 and 300 on the
            // language's row (y -100).
            ProfileKit.Place(StyledButton("LanguagePrevious", t, null, ProfileKit.Grey, lang.PreviousLanguage), -300, -100, 100);
            ProfileKit.Place(StyledButton("LanguageNext", t, null, ProfileKit.Grey, lang.NextLanguage), 300, -100, 100);

            buttonScript back = ProfileKit.Place(StyledButton("SettingsBack", t, "UI_BUTTON_BACK", ProfileKit.Grey), 0, -300);
            back.GetComponent<Button>().onClick.AddListener(ProfileKit.Mover(back.gameObject, SettingsPanel, SlotPanel).Press);
            // The opening button lives on the slot panel's top right; its move and the Back move
            // form a round trip between SlotPanel and SettingsPanel.
            buttonScript open = ProfileKit.Place(StyledButton("SettingsButton", SlotPanel.transform, "UI_BUTTON_SETTINGS", ProfileKit.Grey), 450, 320, 240);
            open.GetComponent<Button>().onClick.AddListener(ProfileKit.Mover(open.gameObject, SlotPanel, SettingsPanel).Press);

            // The settings' icons on their panel; a muted mixer group anywhere (the audio line still lists what plays).
            Lookers.Add(sb =>
            {
                // Icon lines appear only while the settings panel is current; the mute check below
                // runs on every screen.
                bool shown = Puppeteer.CurrentPanel != null && Puppeteer.CurrentPanel.gameObject == SettingsPanel;
                foreach (toggleSettingsVariable toggle in toggles)
                {
                    if (shown) sb.AppendLine(toggle.settingName + " icon: " + (toggle.iconObject.GetComponent<Image>().sprite == tick ? "tick" : "cross"));
                    float volume;
                    // GetFloat returns false when the mixer has no such exposed parameter, and
                    // then nothing is printed. A volume at or below -80 dB, the mixer's floor,
                    // counts as muted.
                    if (SettingsMixer.GetFloat(toggle.settingName + "Volume", out volume) && volume <= -80f) sb.AppendLine("muted: " + toggle.settingName);
                }
            });
        }
    }
}
