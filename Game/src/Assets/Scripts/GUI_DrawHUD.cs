/*
 * Draws the in-game HUD from OnGUI. It shows a stick icon and a button icon in the top corners,
 * context prompts placed around them, and a centered row of large action icons, all chosen from
 * the player's state and input axes. Awake caches the player component and two controllers from
 * the main camera, and each OnGUI pass reads their properties by name through late-bound lookups.
 * The theLabel field carries one chosen label into the draw that follows it. theIcons collects the
 * current pass's large icons until they are laid out and cleared.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GUI_DrawHUD : MonoBehaviour
{
    /// <summary>
    /// Starts with the HUD shown and alpha at 1. For these public fields, Unity's serialized values
    /// replace these defaults when the component is loaded.
    /// </summary>
    public GUI_DrawHUD()
    {
        this.toggle = true;
        this.alpha = 1;
    }

    /// <summary>
    /// This must run before any OnGUI, because p, cam and level are looked up once here by
    /// component type name and every later read goes through them. Camera.main has to exist at this
    /// point. theIcons starts empty and is refilled on each pass.
    /// </summary>
    public virtual void Awake()
    {
        this.p = this.GetComponent("Player");
        this.cam = UnityEngine.Camera.main.GetComponent("CameraController");
        this.level = UnityEngine.Camera.main.GetComponent("LevelStateController");
        this.theIcons = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// GetKeyDown is true only on the frame U goes down, so one press flips the HUD once, however
    /// long the key is held.
    /// </summary>
    public virtual void Update()
    {
        if (UnityEngine.Input.GetKeyDown("u")) this.toggle = !this.toggle;
    }

    public virtual void OnGUI()
    {
        // With toggle off nothing is drawn, not even the death screen.
        if (this.toggle)
        {
            // theLabel must start at -1 so that a slot whose conditions all fail draws nothing.
            this.theLabel = -1;
            // GUI.depth orders this script's GUI against other scripts' OnGUI output, and lower
            // values are drawn in front.
            UnityEngine.GUI.depth = -2;
            // The death screen replaces the HUD once the level reports the player dead and the
            // camera has faded out. It is a 512x512 texture centered in unscaled pixels, picked
            // from capturedTextures by the player's characterID, so that array needs an entry for
            // each ID. During a cutscene neither branch runs and nothing is drawn.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.level, "playerIsDead")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.cam, "fadedToBlack")))
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width / 2f - 256f, UnityEngine.Screen.height / 2f - 256f, 512f, 512f), this.capturedTextures[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(p, "characterID"))]);
            else if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.level, "cutscene")))
            {
                // Sizes scale from a 1280x720 reference. On 1920x1080, a 256x256 texture becomes
                // 384x384, placed at 96,54, one twentieth of each side.
                UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 20f, UnityEngine.Screen.height / 20f, this.iconAnalog.width * UnityEngine.Screen.width / 1280f, this.iconAnalog.height * UnityEngine.Screen.height / 720f), this.iconAnalog);
                // The button icon is right-aligned, so its right edge sits at 98% of the screen
                // width.
                UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * 0.98f - this.iconButtons.width * UnityEngine.Screen.width / 1280f, UnityEngine.Screen.height / 20f, this.iconButtons.width * UnityEngine.Screen.width / 1280f, this.iconButtons.height * UnityEngine.Screen.height / 720f), this.iconButtons);
                UnityEngine.GUI.depth = -3;
                // First prompt, above the stick icon, and never while hanging. For states
                // numerically below hanging, or for running, landing or walking, cover wins when
                // coverGoalVector is neither zero nor -100 on every axis (tested with the player's
                // SamePos). Otherwise turn shows when turning is enabled and unobstructed. These
                // range tests depend on the numeric order of myState.
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging))
                {
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.running) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking))
                        if (!RuntimeServices.ToBool(RuntimeServices.Invoke(p, "SamePos", new object[] { UnityRuntimeServices.GetProperty(p, "coverGoalVector"), UnityEngine.Vector3.zero })) && !RuntimeServices.ToBool(RuntimeServices.Invoke(p, "SamePos", new object[] { UnityRuntimeServices.GetProperty(p, "coverGoalVector"), UnityEngine.Vector3.one * -100f }))) this.theLabel = this.IndexOf("text_cover");
                        else if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "turnObstacle")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "turnEnabled"))) this.theLabel = this.IndexOf("text_turn");
                }

                // All prompt slots share theLabel. Resetting it to -1 after drawing keeps the next
                // slot from redrawing this label when none of its own conditions match.
                if (theLabel >= 0)
                {
                    // x divides by 2560, half the 1280 scale. On a 1280-wide screen with a
                    // 256-wide stick icon and a 128-wide label, x = (132+256-128)/2 = 130. y is 37
                    // minus the label height, so the label's bottom edge lands at 37 reference
                    // pixels.
                    UnityEngine.GUI.Label(new UnityEngine.Rect((132 + this.iconAnalog.width - this.textLabels[theLabel].width) * (UnityEngine.Screen.width / 2560f), (37 - this.textLabels[theLabel].height) * (UnityEngine.Screen.height / 720f), this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    theLabel = -1;
                }

                // Second prompt, below the stick icon. canUncover alone is enough to enter this
                // branch and selects the cover label. The other listed states get the crouch
                // label.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.running) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing) || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canUncover")) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking))
                    if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canUncover"))) this.theLabel = this.IndexOf("text_cover");
                    else this.theLabel = this.IndexOf("text_crouch");
                if (this.theLabel >= 0)
                {
                    // Placed just under the stick icon, at y = (35 + icon height) on the 720
                    // scale.
                    UnityEngine.GUI.Label(new UnityEngine.Rect((132 + this.iconAnalog.width - this.textLabels[theLabel].width) * UnityEngine.Screen.width / 2560f, (35 + this.iconAnalog.height) * UnityEngine.Screen.height / 720f, this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    this.theLabel = -1;
                }

                // The third and fourth prompts share one state test and differ only in peekDir's
                // sign. Shuffle shows when peeking with peekDir > 0 (this slot) or < 0 (the next
                // slot), or when covered. Otherwise, states strictly between idle and hanging show
                // crawl. Idle, walking or landing with Run below 0.3 shows walk, and idle, running
                // or landing with Run above 0.3 shows run. At exactly 0.3, neither walk nor run
                // matches.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covered) || (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.doing_coverTakedown)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.uncovering))) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.peeking))
                {
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.peeking) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(p, "peekDir"), 0)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covered)) this.theLabel = this.IndexOf("text_shuffle");
                    else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle))) this.theLabel = this.IndexOf("text_crawl");
                    else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing)) && !(UnityEngine.Input.GetAxis("Run") >= 0.3f)) this.theLabel = this.IndexOf("text_walk");
                    else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.running) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing)) && !(UnityEngine.Input.GetAxis("Run") <= 0.3f)) this.theLabel = this.IndexOf("text_run");
                }

                if (theLabel >= 0)
                {
                    // Three quarters of the label sits left of x = 64. y divides by 1440, so its
                    // terms are in half-scale units: on 1280x720 with a 256-tall icon and a
                    // 64-tall label, y = (72+256-64)/2 = 132.
                    UnityEngine.GUI.Label(new UnityEngine.Rect((64 - 0.75f * this.textLabels[theLabel].width) * UnityEngine.Screen.width / 1280f, (72 + this.iconAnalog.height - this.textLabels[theLabel].height) * UnityEngine.Screen.height / 1440f, this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    this.theLabel = -1;
                }

                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covered) || (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.doing_coverTakedown)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.uncovering))) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.peeking))
                {
                    // Mirrors the previous test for peekDir < 0, and its label goes to the right
                    // of the stick icon.
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.peeking) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "peekDir"), 0)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covered)) this.theLabel = this.IndexOf("text_shuffle");
                    else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle))) this.theLabel = this.IndexOf("text_crawl");
                    else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing)) && !(UnityEngine.Input.GetAxis("Run") >= 0.3f)) this.theLabel = this.IndexOf("text_walk");
                    else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.idle) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.running) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing)) && !(UnityEngine.Input.GetAxis("Run") <= 0.3f)) this.theLabel = this.IndexOf("text_run");
                }
                if (theLabel >= 0)
                {
                    // Starts at 64 plus 0.9 of the stick icon's width in reference units, with the
                    // same half-scale y as the left label.
                    UnityEngine.GUI.Label(new UnityEngine.Rect((64f + 0.9f * this.iconAnalog.width) * UnityEngine.Screen.width / 1280f, (72f - this.textLabels[theLabel].height + this.iconAnalog.height) * UnityEngine.Screen.height / 1440f, this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    theLabel = -1;
                }

                // Fourth prompt, beside the button icon, where an interact target shows use.
                // Because && binds tighter than ||, canCoverTakedown alone shows takedown, while
                // canSideTakedown also needs |Horizontal| above 0.3 × peekDir. With peekDir 1 and
                // Horizontal -0.5, 0.5 > 0.3 passes; with peekDir -1 the threshold is -0.3, so any
                // input passes. Front takedown checks the target for null first, so seePlayer is
                // never read from a missing target.
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "interactTarget"), null))
                    this.theLabel = this.IndexOf("text_use");
                else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canCoverTakedown")) || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canSideTakedown")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityEngine.Mathf.Abs(UnityEngine.Input.GetAxis("Horizontal")), RuntimeServices.InvokeBinaryOperator("op_Multiply", 0.3f, UnityRuntimeServices.GetProperty(p, "peekDir")))))
                    this.theLabel = this.IndexOf("text_takedown");
                else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "frontAbility")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "isCovered")) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "frontHitboxTarget"), null) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(p, "frontHitboxTarget"), "seePlayer"))) this.theLabel = this.IndexOf("text_takedown");
                if (theLabel >= 0)
                {
                    // The label ends a quarter of its width past the button icon's left edge, so
                    // it overlaps the icon slightly. It is vertically centered on a point
                    // 0.2777778 of the button icon's height below the icon's top.
                    UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * 0.98f - (this.iconButtons.width + 0.75f * this.textLabels[theLabel].width) * UnityEngine.Screen.width / 1280f, UnityEngine.Screen.height / 20f + (0.2777778f * this.iconButtons.height - 0.5f * this.textLabels[theLabel].height) * UnityEngine.Screen.height / 720f, this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    theLabel = -1;
                }

                // Fifth prompt, under the button icon. Drop shows while hanging with Vertical
                // below -0.3. At a cover point, Vertical above 0.3 with an up target shows cover
                // turn, and Horizontal past ±0.3 toward a side with a target shows dash. Otherwise
                // jump shows either for a state outside the cover, jumping and falling states and
                // below hitstun, or for characterID 0 with jumpCount under 2, whatever the state.
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging) && !(UnityEngine.Input.GetAxis("Vertical") >= -0.3f))
                    this.theLabel = this.IndexOf("text_drop");
                else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "inCoverPoint")))
                {
                    if (!(UnityEngine.Input.GetAxis("Vertical") <= 0.3f) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointUpTar"), null)) this.theLabel = this.IndexOf("text_coverTurn");
                    else if (!(UnityEngine.Input.GetAxis("Horizontal") >= -0.3f) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointLeftTar"), null) || !(UnityEngine.Input.GetAxis("Horizontal") <= 0.3f) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointRightTar"), null))
                        this.theLabel = this.IndexOf("text_dash");
                }
                else if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.uncovering) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covering) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.covered) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hitstun)) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.jumping) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.falling) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "characterID"), 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "jumpCount"), 2))) this.theLabel = this.IndexOf("text_jump");

                if (theLabel >= 0)
                {
                    // Right-aligned at 98% of the width, directly under the button icon.
                    UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width * 0.98f - this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, UnityEngine.Screen.height / 20f + this.iconButtons.height * UnityEngine.Screen.height / 720f, this.textLabels[theLabel].width * UnityEngine.Screen.width / 1280f, this.textLabels[theLabel].height * UnityEngine.Screen.height / 720f), this.textLabels[theLabel]);
                    theLabel = -1;
                }

                // Large icon row. The bigIcons positions are fixed: 0 side takedown, 1 up, 2
                // right, 3 left, 4 turn, 5 takedown. The array therefore needs at least six
                // entries, and push order sets left-to-right order.
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canSideTakedown"))) this.theIcons.Push(this.bigIcons[0]);
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointUpTar"), null)) this.theIcons.Push(this.bigIcons[1]);
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointRightTar"), null)) this.theIcons.Push(this.bigIcons[2]);
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "coverPointLeftTar"), null)) this.theIcons.Push(this.bigIcons[3]);
                // The turn icon uses the same movement states as the turn prompt and needs turning
                // enabled and unobstructed.
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "turnEnabled")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "turnObstacle")))
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.hanging)) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.running) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.landing) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "curState"), (int) myState.walking))
                        this.theIcons.Push(this.bigIcons[4]);
                // Icon 5 is pushed at most once, from cover takedown first and otherwise from the
                // front takedown test.
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "canCoverTakedown"))) this.theIcons.Push(this.bigIcons[5]);
                else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(p, "frontAbility")) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(p, "frontHitboxTarget"), null) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(p, "frontHitboxTarget"), "seePlayer"))) this.theIcons.Push(this.bigIcons[5]);
                if (this.theIcons.length > 0)
                {
                    for (int i = 0; i < this.theIcons.length; i++)
                    {
                        object icon = this.theIcons[i];
                        // Centers the row by subtracting half of count × width, which assumes
                        // equal widths. With three 64-wide icons on a 1280-wide screen, rowStart =
                        // 640 - 96 = 544 and the offsets are 0, 64 and 128, so the row spans 544
                        // to 736. The arithmetic goes through late-bound operators because icon is
                        // typed object.
                        object rowStart = RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityEngine.Screen.width * 0.5f, RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", 0.5f * this.theIcons.length, UnityRuntimeServices.GetProperty(icon, "width")), UnityEngine.Screen.width), 1280f));
                        object iconOffset = RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", i, UnityRuntimeServices.GetProperty(icon, "width")), UnityEngine.Screen.width), 1280f);
                        // The top edge sits at 1/360 of the screen height, which is 2 pixels at
                        // 720.
                        UnityEngine.Rect iconRect = new UnityEngine.Rect(
                            RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", rowStart, iconOffset)),
                            UnityEngine.Screen.height / 360f,
                            RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(icon, "width"), UnityEngine.Screen.width), 1280f)),
                            RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(icon, "height"), UnityEngine.Screen.height), 720f)));
                        // GUI.Label is invoked late-bound with the Rect and the icon, since the
                        // icon is only known as object.
                        UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] { iconRect, this.theIcons[i] }, typeof(MonoBehaviour));
                    }
                    // theIcons persists between OnGUI calls, which Unity makes several times a
                    // frame. Clearing it after drawing stops icons from piling up across passes.
                    this.theIcons.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Linear search of textLabels by texture name. It returns the first match, or -1 when absent.
    /// Every caller skips drawing on -1, so a missing label texture just leaves its slot empty.
    /// </summary>
    public virtual int IndexOf(string labelName)
    {
        for (int i = 0; i < this.textLabels.Length; i++) if (this.textLabels[i].name == labelName) return i;
        return -1;
    }


    /// <summary>
    /// Death-screen images, indexed by the player's characterID.
    /// </summary>
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D[] capturedTextures  = default(UnityEngine.Texture2D[]);
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D iconAnalog  = default(UnityEngine.Texture2D);
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D iconAnalogNoUp  = default(UnityEngine.Texture2D);
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D iconButtons  = default(UnityEngine.Texture2D);
    /// <summary>
    /// Large action icons, read at fixed indices 0 to 5.
    /// </summary>
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D[] bigIcons  = default(UnityEngine.Texture2D[]);
    /// <summary>
    /// Prompt label textures, found by name through IndexOf rather than by position.
    /// </summary>
    [UnityEngine.SerializeField()]
    public UnityEngine.Texture2D[] textLabels  = default(UnityEngine.Texture2D[]);
    /// <summary>
    /// Scratch index into textLabels. It is -1 between draws and shared by every prompt slot.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public int theLabel  = default(int);
    [UnityEngine.HideInInspector()]
    public UnityScript.Lang.Array theIcons  = default(UnityScript.Lang.Array);
    [UnityEngine.HideInInspector()]
    public int numIcons  = default(int);
    /// <summary>
    /// When false, OnGUI draws nothing. The U key flips it in Update.
    /// </summary>
    public bool toggle  = default(bool);
    public float alpha  = default(float);
    /// <summary>
    /// Player component from this GameObject. All of its properties are read by name at run time.
    /// </summary>
    private object p;
    /// <summary>
    /// Main camera controller that supplies fadedToBlack. The level field supplies playerIsDead and
    /// cutscene.
    /// </summary>
    private object cam;
    private object level;
    private object myPlayer;
    private object myPlayerState;
}
