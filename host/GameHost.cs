// Runs the start program's commands against the scene that SceneBuilder builds: the player's hands and the
// editor's buttons (frames, tap, hold, key, drag, call, set, shot, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns text commands into simulated input and editor actions on the built scene. The
    /// simulated input goes through the static Input, Application.isEditor and EngineLoop, so the
    /// effects of one command remain in place for the ones that follow.
    /// </summary>
    public class GameHost
    {
        /// <summary>
        /// Receives every diagnostic, each "wrote" line and the screen dump. A failing command is
        /// reported here instead of ending the program.
        /// </summary>
        private readonly TextWriter output;

        public GameHost(string dataPath, bool editor, TextWriter output)
        {
            this.output = output;
            // The loop is reset before the data folder is created and Init receives it. Init is
            // given an absolute path.
            EngineLoop.Reset();
            // CreateDirectory also creates missing parent folders and does nothing if the folder
            // already exists.
            Directory.CreateDirectory(dataPath);
            EngineLoop.Init(Path.GetFullPath(dataPath));
            // The editor flag is set before either scene is built, so the builders, and later
            // Press and Pointer, see the same mode. Program may OR in --in-editor afterwards,
            // which gives editor input without the editor scene.
            Application.isEditor = editor;
            if (editor)
            {
                SceneBuilder.BuildEditor();
            }
            else
            {
                SceneBuilder.BuildGame();
            }
        }

        /// <summary>Runs one command; false when the program should stop.</summary>
        public bool Run(string line)
        {
            // Words are split on single spaces with empty entries dropped, so "tap   Play" and
            // "tap Play" are the same command. Trim removes tabs only at the ends of the line.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, and reading continues.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // Any exception, such as a missing argument (index out of range) or a bad number
            // (format error), is printed, and the program keeps running. The inner exception is
            // preferred, so a method invoked by reflection in Call reports its own error rather
            // than the reflection wrapper.
            try
            {
                return Run(words);
            }
            catch (Exception exception)
            {
                output.WriteLine(words[0] + " failed: " + (exception.InnerException ?? exception));
                return true;
            }
        }

        private bool Run(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    Frames(int.Parse(words[1]));
                    break;
                // The guarded case must come before plain "tap". "tap name x y" (four words or
                // more) taps at a point, while "tap name" clicks the button.
                case "tap" when words.Length > 3:
                    TapAt(words[1], Number(words[2]), Number(words[3]));
                    break;
                case "tap":
                    Tap(words[1]);
                    break;
                case "hold":
                    // The direction is used only when both dx and dy are given. "hold stick 30 1"
                    // with no fifth word holds for 30 frames with a zero direction.
                    Hold(words[1], int.Parse(words[2]), words.Length > 4 ? new Vector2(Number(words[3]), Number(words[4])) : Vector2.zero);
                    break;
                case "key":
                    // Key names are matched case-insensitively, so "key space 5" and "key Space 5"
                    // are the same.
                    Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), int.Parse(words[2]));
                    break;
                case "drag":
                    Drag(words[1], new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "call":
                    Call(words[1], words[2]);
                    break;
                case "set":
                    // Everything after the field path is joined back with single spaces, so a
                    // string value may hold spaces. Runs of spaces collapse to one.
                    Set(words[1], words[2], string.Join(" ", words.Skip(3)));
                    break;
                case "shot":
                    Shot(words[1], words[2]);
                    break;
                case "screen":
                    output.Write(Screen());
                    break;
                case "quit":
                    // Only quit returns false. Program then stops reading and calls Quit.
                    return false;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }

        public void Quit()
        {
            EngineLoop.Quit();
        }

        public void Frames(int count)
        {
            // A count of zero or less runs no frames.
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame();
            }
        }

        /// <summary>A click on the named UI object: its Button's listeners run.</summary>
        public void Tap(string name)
        {
            // Only an object active in the hierarchy is found. The listeners are invoked directly,
            // with no interactable or raycast check here.
            Button button = Find(name, true)?.GetComponent<Button>();
            if (button == null)
            {
                output.WriteLine("no visible button " + name);
                return;
            }
            button.onClick.Invoke();
        }

        /// <summary>A finger (the mouse in the editor) on the named control for the given frames; on the stick it
        /// moves from where it pressed by the direction times the stick's radius.</summary>
        public void Hold(string name, int frames, Vector2 direction)
        {
            GameObject control = Control(name);
            if (control == null)
            {
                return;
            }
            Common.GameUI.AnalogController stick = control.GetComponent<Common.GameUI.AnalogController>();
            // Every press starts at the screen centre, whatever the control's position. With a
            // stick of radius 100 and direction (1, 0), the pointer moves to centre + (100, 0).
            Vector2 start = ScreenCentre;
            Press(control, start, true);
            // The single Moved sample stays in Input for all the held frames. Without a stick, the
            // offset is the direction in pixels.
            Pointer(start + direction * (stick != null ? stick.radius : 1f), TouchPhase.Moved, true);
            Frames(frames);
            // The lift is reported at the start point, not at the moved position.
            Press(control, start, false);
        }

        /// <summary>A key held for the given frames.</summary>
        public void Key(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            Frames(frames);
            // No frame runs after the key is released, so the game first sees the release on the
            // next frames command.
            Input.SetKey(key, false);
        }

        /// <summary>A finger (the mouse in the editor) pressing the named control and moving by the offset in screen
        /// pixels over ten frames.</summary>
        public void Drag(string name, Vector2 offset)
        {
            GameObject control = Control(name);
            if (control == null)
            {
                return;
            }
            Vector2 start = ScreenCentre;
            Press(control, start, true);
            // One frame lets handlers see the press before any movement.
            Frames(1);
            for (int i = 1; i <= 10; i++)
            {
                // The pointer moves in ten equal steps, one frame each. With an offset of (200,
                // 0), step 3 is at centre + (60, 0), and step 10 reaches the full offset.
                Pointer(start + offset * (i / 10f), TouchPhase.Moved, true);
                Frames(1);
            }
            Press(control, start + offset, false);
            // A final frame lets the game observe the lift.
            Frames(1);
        }

        /// <summary>The visible control of that name, or null after saying there is none.</summary>
        private GameObject Control(string name)
        {
            GameObject control = Find(name, true);
            if (control == null)
            {
                output.WriteLine("no visible control " + name);
            }
            return control;
        }

        private static Vector2 ScreenCentre
        {
            // For a 1920×1080 screen, this gives (960, 540).
            get { return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); }
        }

        /// <summary>Puts the finger down on (or lifts it from) the control and its children, as the event system
        /// does.</summary>
        private static void Press(GameObject control, Vector2 position, bool down)
        {
            // Input is updated before the handlers run, so they can read the pointer. pointerId -1
            // is the left mouse in Unity's event system, and 0 is the first finger.
            Pointer(position, down ? TouchPhase.Began : TouchPhase.Ended, down);
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(null)
            {
                pointerId = Application.isEditor ? -1 : 0
            };
            // This includes the control itself and its active children. The default
            // GetComponentsInChildren leaves out inactive ones.
            foreach (MonoBehaviour handler in control.GetComponentsInChildren<MonoBehaviour>())
            {
                if (down && handler is UnityEngine.EventSystems.IPointerDownHandler press)
                {
                    press.OnPointerDown(data);
                }
                else if (!down && handler is UnityEngine.EventSystems.IPointerUpHandler release)
                {
                    release.OnPointerUp(data);
                }
            }
            if (!down)
            {
                // After a lift, the touch list is emptied so later frames see no finger. In editor
                // mode, the mouse was already set up by Pointer.
                Input.SetTouches(null);
            }
        }

        /// <summary>The one finger on the screen, or the mouse with its left button in the editor.</summary>
        private static void Pointer(Vector2 position, TouchPhase phase, bool down)
        {
            // In editor mode the phase is ignored: only the position and the left button's down
            // state reach Input.
            if (Application.isEditor)
            {
                Input.SetMouse(position, 0, down);
                return;
            }
            Input.SetTouches(new[] { new Touch { fingerId = 0, position = position, phase = phase } });
        }

        private static float Number(string text)
        {
            // The invariant culture makes "0.5" parse the same whatever the machine's locale is.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>A tap at a point of the named control (x, y from 0 to 1 across its rectangle): the mouse is
        /// pressed there and released, through the control's pointer handlers.</summary>
        public void TapAt(string name, float x, float y)
        {
            GameObject go = Find(name, true);
            RectTransform rect = go?.GetComponent<RectTransform>();
            if (rect == null)
            {
                output.WriteLine("no visible control " + name);
                return;
            }
            // rect.rect is local and measured from the pivot. For a 200×100 rect with a centred
            // pivot, rect.x = -100 and rect.y = -50, so x = y = 0.5 gives local (0, 0), the
            // centre. Its world position becomes the mouse position.
            Vector3 point = rect.TransformPoint(new Vector3(rect.rect.x + x * rect.rect.width, rect.rect.y + y * rect.rect.height, 0f));
            // TapAt always uses the mouse and pointerId -1, even outside editor mode.
            UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(null) { pointerId = -1 };
            Input.SetMouse(point, 0, true);
            // Only handlers on the object itself are called. Unlike Press, its children are not
            // reached.
            foreach (UnityEngine.EventSystems.IPointerDownHandler handler in go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>())
            {
                handler.OnPointerDown(data);
            }
            Input.SetMouse(point, 0, false);
            foreach (UnityEngine.EventSystems.IPointerUpHandler handler in go.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>())
            {
                handler.OnPointerUp(data);
            }
        }

        /// <summary>An editor button: a public or [ContextMenu] method of a component on the object.</summary>
        public void Call(string objectName, string method)
        {
            // Components are tried in order, and only the first match is invoked. The method must
            // be an instance method with no parameters. A private method counts only when it is
            // marked [ContextMenu].
            foreach (Component component in Components(objectName))
            {
                MethodInfo info = component.GetType().GetMethod(method,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (info != null && (info.IsPublic || info.GetCustomAttribute<ContextMenu>() != null))
                {
                    info.Invoke(component, null);
                    return;
                }
            }
            output.WriteLine("no method " + method + " on " + objectName);
        }

        /// <summary>An inspector field: an enum by name, a number, a bool or a string.</summary>
        public void Set(string objectName, string fieldPath, string value)
        {
            // The first component on which SetMember succeeds takes the value. The same value is
            // parsed again for each component tried.
            foreach (Component component in Components(objectName))
            {
                JToken token;
                try
                {
                    // Valid JSON keeps its type: "3" becomes a number, "true" a bool, and [1,2,3]
                    // an array. Any other text, such as Fast, becomes a string, which SceneData
                    // turns into an enum, a scene object or an asset.
                    token = JToken.Parse(value);
                }
                catch (JsonReaderException)
                {
                    token = new JValue(value);
                }
                if (SceneData.SetMember(component, fieldPath, token))
                {
                    return;
                }
            }
            output.WriteLine("no field " + fieldPath + " on " + objectName);
        }

        /// <summary>Writes the texture the object shows as a PNG file.</summary>
        public void Shot(string objectName, string file)
        {
            // Inactive objects are allowed here, so a hidden image can still be saved.
            GameObject go = Find(objectName, false);
            Texture2D texture = go == null ? null : Shown(go);
            if (texture == null)
            {
                output.WriteLine("no texture on " + objectName);
                return;
            }
            // A relative file name is resolved against the process's working directory.
            File.WriteAllBytes(file, texture.EncodeToPNG());
            output.WriteLine("wrote " + file + " (" + texture.width + "x" + texture.height + ")");
        }

        /// <summary>The current state and the visible UI: names, texts, values.</summary>
        public string Screen()
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            // The state line always comes first. The world lines appear only when a player exists
            // and at least one chunk does.
            text.AppendLine("state: " + SceneBuilder.CurrentStateName());
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            Chunk[] chunks = UnityEngine.Object.FindObjectsOfType<Chunk>();
            if (player != null && chunks.Length > 0)
            {
                text.AppendLine("player at " + player.playerObject.transform.position);
                PlayerView(player, text);
                // Chunks are grouped by LOD number in ascending order. Twelve chunks at LOD 0 and
                // thirty at LOD 1 print "lod 0:12 1:30".
                text.AppendLine("chunks: " + chunks.Length + ", lod " + string.Join(" ", chunks.GroupBy(c => c.currentLodNumber)
                    .OrderBy(g => g.Key).Select(g => g.Key + ":" + g.Count())));
                text.AppendLine("structures: " + UnityEngine.Object.FindObjectsOfType<BasicStructure>().Length);
                MobLines(text, player.playerObject.transform.position);
                ModuleLines(text, player);
            }
            // Each describer returns silently when its managers or objects are absent, so the dump
            // also works in menus and in the editor scene.
            DescribeItems(player, text);
            DescribeEconomy(text);
            DescribeMap(text);
            // Only the first Canvas found is walked.
            Canvas canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
            if (canvas != null)
            {
                Describe(canvas.transform, 0, text);
            }
            return text.ToString();
        }

        /// <summary>What the player aims at, the player mode's modules and the bag.</summary>
        private static void DescribeItems(PlayerController player, System.Text.StringBuilder text)
        {
            Equipment.PlayerItems items = Common.Managers.Manager.Get<Equipment.ItemManager>()?.playerItems;
            // Nothing is written without a player, a player mode, or an item manager with player
            // items.
            if (player == null || player.currentPlayerMode == null || items == null)
            {
                return;
            }
            Interactable aim = player.playerRaycaster.currentVisibleObject;
            if (aim != null)
            {
                text.AppendLine("aim: " + aim.name + " " + aim.GetInteractionInfo() + (aim.CanInteract() ? "" : " (cannot interact)"));
            }
            text.AppendLine("modules: " + string.Join(" ", player.currentPlayerMode.modulesToActivate.Keys));
            // Structures with no runtime data are skipped, and so is any whose owner is not
            // "player".
            foreach (BasicStructure own in UnityEngine.Object.FindObjectsOfType<BasicStructure>().Where(s => s.runtimeData?.owner == "player"))
            {
                text.AppendLine("own: " + own.name + " at " + own.transform.position);
            }
            // Only entries with a count above zero are listed, for example "bag: Wood 3, Stone 1".
            text.AppendLine("bag: " + string.Join(", ", items.storage.GetDict().Where(p => p.Value > 0).Select(p => p.Key + " " + p.Value)));
        }

        /// <summary>The player's coins, level and experience, the bank, and the placeables built.</summary>
        private static void DescribeEconomy(System.Text.StringBuilder text)
        {
            Common.Managers.ExperienceManager experience = Common.Managers.Manager.Get<Common.Managers.ExperienceManager>();
            CurrencyBankManager bank = Common.Managers.Manager.Get<CurrencyBankManager>();
            PlaceableManager placeables = Common.Managers.Manager.Get<PlaceableManager>();
            // The check is on the passive income alone; the experience, bank and soft currency
            // managers are read without null checks.
            if (placeables?.passiveIncome == null)
            {
                return;
            }
            text.AppendLine("coins: " + Common.Managers.Manager.Get<SoftCurrencyManager>().softCurrency + ", level: " + experience.level
                + ", experience: " + experience.currentExperience + "/" + experience.experienceNeededToNextLevel);
            // Invariant culture with two decimals: 12.5 banked with a limit of 100 prints "bank:
            // 12.50/100".
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "bank: {0:0.00}/{1}{2}, income {3:0.00}/s", bank.bankedReal,
                bank.bankLimit, bank.limitReached ? " (full)" : "", placeables.passiveIncome.incomePerSecond));
            text.AppendLine("built: " + string.Join(", ", placeables.GetBuiltPlaceables().Select(p => p.placeableName + " x"
                + p.currentOwned + " level " + p.currentLevel + " earns " + p.resourceValue + " " + p.resourceType.resourceName)));
        }

        /// <summary>The player's movement mode and camera, and where the camera is and looks.</summary>
        private static void PlayerView(PlayerController player, System.Text.StringBuilder text)
        {
            Transform view = CameraCache.mainCamera.transform;
            text.AppendLine("movement: " + player.currentMovementMode + ", camera: " + player.currentCameraType + " at " + view.position
                + " rotation " + view.eulerAngles + ", sky camera at " + SkyCamera.instance?.transform.position);
        }

        /// <summary>The map screen: its zoom, the district selected, the teleport icon coloured, the claim marks.</summary>
        private static void DescribeMap(System.Text.StringBuilder text)
        {
            WorldGenerator.PolygonSectorDrawer drawer = UnityEngine.Object.FindObjectOfType<WorldGenerator.PolygonSectorDrawer>();
            // Written only while the state machine's current state is the map state.
            Menu.MapState map = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.MapState;
            if (drawer == null || map == null)
            {
                return;
            }
            // teleportIcons is a private field, read by reflection; null gives an empty list. An
            // icon is reported when its colour equals the selected line material's colour, and its
            // key is printed.
            var icons = (Dictionary<int, SpriteRenderer>)typeof(Menu.MapState).GetField("teleportIcons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map);
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "map: view {0:0.#} wide, district {1} selected, teleport icon {2}, claims: {3}",
                map.mapCamera.orthographicSize * 2, drawer.selectedPolygon,
                string.Join(" ", (icons ?? new Dictionary<int, SpriteRenderer>()).Where(i => i.Value.color == map.selectedLineMaterial.color).Select(i => i.Key)),
                string.Join(" ", UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("map.claim.")).Select(t => t.name).Distinct())));
        }

        private static void Describe(Transform node, int depth, System.Text.StringBuilder text)
        {
            // An inactive node is skipped together with its whole subtree, even if children are
            // active.
            if (!node.gameObject.activeSelf)
            {
                return;
            }
            // Each nesting level indents by two spaces.
            string line = new string(' ', depth * 2) + node.name;
            Text label = node.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                line += " \"" + label.text + "\"";
            }
            Slider slider = node.GetComponent<Slider>();
            if (slider != null)
            {
                // Invariant culture, so 0.5 prints as "value=0.5".
                line += " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
            }
            if (node.GetComponent<Button>() != null)
            {
                line += " [button]";
            }
            text.AppendLine(line);
            foreach (Transform child in node)
            {
                Describe(child, depth + 1, text);
            }
        }

        private static Texture2D Shown(GameObject go)
        {
            // Sources are tried in order: sprite renderer, raw image, UI image, then the
            // renderer's material. A RawImage whose texture is not a Texture2D gives null, and the
            // later sources are not tried.
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null)
            {
                return sprite.sprite.texture;
            }
            RawImage raw = go.GetComponent<RawImage>();
            if (raw != null)
            {
                return raw.texture as Texture2D;
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                return image.sprite.texture;
            }
            Renderer renderer = go.GetComponent<Renderer>();
            return renderer?.material?.mainTexture as Texture2D;
        }

        private static IEnumerable<Component> Components(string objectName)
        {
            GameObject go = Find(objectName, false);
            // A missing object yields no components, so Call and Set print their "no method" or
            // "no field" line.
            return go == null ? Enumerable.Empty<Component>() : go.GetComponents<Component>();
        }

        /// <summary>The named object; a visible one first.</summary>
        public static GameObject Find(string name, bool visibleOnly)
        {
            // The scene search is joined with every descendant of the builder's roots, inactive
            // ones included. The same object may appear twice, which is harmless because only the
            // first match is used.
            List<GameObject> all = UnityEngine.Object.FindObjectsOfType<Transform>()
                .Concat(SceneBuilder.roots.Where(g => g != null).SelectMany(g => g.GetComponentsInChildren<Transform>(true)))
                .Select(t => t.gameObject).Where(g => g.name == name).ToList();
            GameObject visible = all.FirstOrDefault(g => g.activeInHierarchy);
            // When visibleOnly is true, an object that exists but is inactive gives null.
            // Otherwise the first match of any kind is returned.
            return visible != null || visibleOnly ? visible : all.FirstOrDefault();
        }

        /// <summary>The visible mobs by name, and the nearest few to the point with their chunk.</summary>
        private static void MobLines(System.Text.StringBuilder text, Vector3 point)
        {
            Mobs.Mob[] mobs = UnityEngine.Object.FindObjectsOfType<Mobs.Mob>();
            // The count is grouped by prefab ID in sorted order, for example "mobs: 3 cow:2
            // wolf:1".
            text.AppendLine("mobs: " + mobs.Length + " " + string.Join(" ", mobs.GroupBy(m => m.runtimeData.prefabID)
                .OrderBy(g => g.Key).Select(g => g.Key + ":" + g.Count())));
            // The five mobs closest to the point are listed; fewer are listed if fewer exist.
            foreach (Mobs.Mob mob in mobs.OrderBy(m => Vector3.Distance(m.transform.position, point)).Take(5))
            {
                // The parent's name is printed; a mob with no parent prints nothing after "in".
                text.AppendLine("  " + mob.runtimeData.prefabID + " at " + mob.transform.position + " in " + mob.transform.parent?.name);
            }
        }

        /// <summary>The object the player looks at that opens a module, and the mobs petted or ridden.</summary>
        private static void ModuleLines(System.Text.StringBuilder text, PlayerController player)
        {
            // Written only when the raycaster reports a module under the view.
            ModuleOnHover looked = player.playerRaycaster.currentVisibleModule;
            if (looked != null)
            {
                text.AppendLine("looks at: " + looked.name + " (" + looked.moduleType + ")");
            }
            // Only animals petted at least once are listed. Each is expected to carry Mob and
            // Rideable components on the same object.
            foreach (Mobs.Pettable pet in UnityEngine.Object.FindObjectsOfType<Mobs.Pettable>().Where(p => p.pets > 0))
            {
                text.AppendLine("pet: " + pet.name + " pets " + pet.pets + "/" + pet.petsToTame + (pet.isTamed ? " tamed" : "")
                    + (pet.GetComponent<Mobs.Mob>().isFollowingPlayer ? " following" : "")
                    + (pet.GetComponent<Rideable>().isMounted ? " ridden" : "") + ", player " + player.currentMovementMode);
            }
            foreach (RoseMovement ball in UnityEngine.Object.FindObjectsOfType<RoseMovement>())
            {
                // An enabled RoseMovement is reported as drifting, and a disabled one as thrown.
                text.AppendLine("ball at " + ball.transform.position + (ball.enabled ? " drifting" : " thrown"));
            }
        }
    }
}
