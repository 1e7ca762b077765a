/*
 * Runs the game loop: LoadContent fits a tile grid to the screen and loads sprites, audio and
 * avatar animations; Update polls the gamepads, tracks the signed-in gamer and moves between the
 * numbered states held in the static GameState; Draw paints a scrolling background, drifting cells
 * and the overlay for the current state, then the gamer's avatar. The state values used are 4
 * (title, waiting for Start), 0 (main menu), 1 (playing), 5 (pause menu) and 6 (game over with
 * score table). Button presses are edge-triggered through the reset and reset_menu latches. Play
 * itself is handed to a ThreeDScene that NewLevel rebuilds.
 */
#region Using Statements
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace Antibody
{



    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameEngine : Microsoft.Xna.Framework.Game
    {

        //game content
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// backgroundTexture is drawn twice per frame, side by side, so its horizontal scroll wraps
        /// without a gap; backfade is stretched over the whole viewport after the cells are drawn.
        /// </summary>
        private Texture2D backgroundTexture;
        private Texture2D backfade;
        /// <summary>
        /// The static textures are loaded in LoadContent and read by the draw helpers, except
        /// profilepic, which comes from the gamer profile and is cleared on sign-out; it is null
        /// for a guest, and every place that draws it checks for null first.
        /// </summary>
        private static Texture2D bloodcellwhite;
        private static Texture2D help;
        private static Texture2D play;
        private static Texture2D exit;
        private static Texture2D combo_up;
        private static Texture2D level_up;
        private static Texture2D combo_bonus;
        private static Texture2D character;
        private static Texture2D spaceman;
        private static Texture2D asteroid;
        private static Texture2D smoke;
        private static Texture2D fire;
        private static Texture2D red;
        private static Texture2D green;
        private static Texture2D blue;
        private static Texture2D yellow;
        private static Texture2D black;
        private static Texture2D menu;
        private static Texture2D profilepic;
        private static Texture2D titlepic;
        private static Texture2D helpimg0;
        private static Texture2D helpimg1;
        private static Texture2D helpimg2;
        private static Texture2D helpimg3;
        private static Texture2D allclear;
        /// <summary>
        /// viewportRect covers the full back buffer and is the reference rectangle for the
        /// background scroll and the fade overlay.
        /// </summary>
        private Rectangle viewportRect;
        /// <summary>
        /// While helpActive is set, the help pages cover whatever state is drawn, actionMenu and
        /// actionGame hand input to actionHelp, and updateP is skipped.
        /// </summary>
        private bool helpActive;
        /// <summary>
        /// menuoffset is the focused option, kept in 0..2, and is shared by the main menu (play,
        /// help, exit) and the pause menu (continue, help, quit to menu).
        /// </summary>
        private int menuoffset;
        /// <summary>
        /// helpPage picks helpimg0 to helpimg3; it reaches 4 when the last page is dismissed.
        /// </summary>
        private int helpPage;
        /// <summary>
        /// egtf grows by 0.1 on most Update calls and drives the sine wobble of the focused menu
        /// option and the bobbing of the title prompt.
        /// </summary>
        private double egtf;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// width and height are the viewport size in pixels, captured in LoadContent; until then
        /// they are 0, which affects NewLevel's first call from Initialize.
        /// </summary>
        private static int width;
        private static int height;

        /// <summary>
        /// xoff and yoff centre a grid of GameState.grid_width by grid_height square tiles, each
        /// tilew pixels wide; LoadContent does the arithmetic.
        /// </summary>
        private static int xoff;
        private static int yoff;
        private static int tilew;
        private static Color myOrange = new Color(43, 17, 0);
        private static Color myLightOrange = new Color(255, 102, 00);
        private static Random r = new Random();

        /// <summary>
        /// characters holds both the background cells (TYPE_CELL) and the TYPE_ONE sprites; updateP
        /// adds and removes entries, drawBloodCells and drawPlayers each draw one type, and
        /// NewLevel replaces it with an empty list.
        /// </summary>
        private static ArrayList characters = new ArrayList();


        /// <summary>
        /// gamestate is static and is also passed to ThreeDScene.init in NewLevel; its state field
        /// selects what Update and Draw do each frame.
        /// </summary>
        private static GameState gamestate = new GameState();
        /// <summary>
        /// backgroundSlip rises by one per Draw; taken modulo the screen width, it gives the
        /// background's scroll offset.
        /// </summary>
        private int backgroundSlip = 0;

        //3d stuff

        private ThreeDScene scene = new ThreeDScene();
        /// <summary>
        /// player is a separate Character from gamestate.player: actionGame moves it at a faster
        /// rate and keeps it on screen with bound, while gamestate.player is clamped to the grid.
        /// </summary>
        private Character player = new Character(Character.TYPE_CELL);

        private BloomComponent bloom;
        /// <summary>
        /// anim is the blended avatar animation shared by the static avatarDance and avatarClap; it
        /// stays null until LoadContent, so anything that plays it without a null check must run
        /// after LoadContent.
        /// </summary>
        private static AvatarBlendedAnimation anim;
        private SpriteFont font;
        private AudioEngine audioEngine;
        public static SoundBank soundBank;
        private WaveBank waveBank;
        /// <summary>
        /// The menu matrices turn the avatar 115 degrees about Y and halve its size; the Game
        /// variants turn it 90 degrees about X, scale it by a quarter and raise it one unit, for
        /// the second renderer built in getAvatar.
        /// </summary>
        Matrix world;
        Matrix proj;
        Matrix view;
        Matrix worldGame;
        Matrix projGame;
        Matrix viewGame;

        /// <summary>
        /// Entry 0 is the resting pose that Update returns to when animCount runs down; entries 1
        /// to 3 are the celebrate, clap and look-around presets played by the avatar helpers.
        /// </summary>
        private static AvatarAnimation[] avatarAnimations;
        /// <summary>
        /// These defaults seed cameraArc, cameraRotation and cameraDistance, which LoadContent
        /// reads once to build the menu view; nothing in this class changes them afterwards.
        /// </summary>
        private const float CameraDefaultArc = 30;
        private const float CameraDefaultRotation = 0;
        private const float CameraDefaultDistance = 3;
        private float xval = 0;
        private float yval = 0;
        /// <summary>
        /// whichScore is the row index returned by Stores.SaveHighScore and highlighted in
        /// drawFailToMenu; its starting value of -1 matches no row.
        /// </summary>
        private int whichScore = -1;


        //game features
        private bool pleaseSignIn = false;
        /// <summary>
        /// pleaseSignIn is raised when the tracked gamer leaves the signed-in list, and
        /// pleaseConnect while the chosen pad is unplugged; either one makes Update and Draw show a
        /// prompt in place of the normal state.
        /// </summary>
        private bool pleaseConnect = false;
        /// <summary>
        /// gamer and profile are filled lazily by getGamerDetails and processGamer once hasGamer is
        /// set; profile arrives through an async callback, so code that uses it checks for null.
        /// </summary>
        private SignedInGamer gamer;
        private GamerProfile profile;
        private AvatarRenderer avatarRenderer;
        private AvatarRenderer avatarRendererGame;
        private AvatarDescription avatarDescription;
        /// <summary>
        /// hasGamer is set when Start is pressed on the title screen and cleared on sign-out; it
        /// gates the per-frame gamer and avatar checks in Update.
        /// </summary>
        private bool hasGamer = false;
        /// <summary>
        /// pad is the controller that pressed Start on the title screen, and every later input read
        /// goes through it; before that it holds the enum default, PlayerIndex.One.
        /// </summary>
        private PlayerIndex pad;
        private float cameraArc = CameraDefaultArc;
        private float cameraRotation = CameraDefaultRotation;
        private float cameraDistance = CameraDefaultDistance;

        /// <summary>
        /// animCount counts the Updates left before the avatar falls back to the resting pose;
        /// animCountMax (120) is the length used for dance and clap, and idle uses three times
        /// that.
        /// </summary>
        private static int animCount = 0;
        private static int animCountMax = 120;
        /// <summary>
        /// reset and reset_menu are edge-trigger latches: a press is acted on only while the latch
        /// is true, the press clears it, and it is set again only once the relevant buttons and
        /// stick are released. reset is shared by actionMenu, actionHelp and actionGame, so a press
        /// that changes screens must also be released before the next screen reacts.
        /// </summary>
        private bool reset = true;
        private bool reset_menu = true;

        /// <summary>
        /// Creates only the graphics manager and the bloom component, which is registered with the
        /// first preset; content, audio and screen sizes come later in LoadContent, so no member
        /// that needs them may be used here.
        /// </summary>
        public GameEngine()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";

            // Setup bloom
            bloom = new BloomComponent(this);
            bloom.settings = BloomSettings.PresetSettings[0];
            Components.Add(bloom);


        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {

            // NewLevel runs before base.Initialize, and base.Initialize is what calls LoadContent,
            // so width, xoff and anim are still unset here: the player starts at 0,0 and
            // avatarDance returns early on the null anim.
            NewLevel();
            Components.Add(new GamerServicesComponent(this));
            base.Initialize();

            // The cue can only play after base.Initialize, because soundBank is created in
            // LoadContent; calling it any earlier would dereference a null soundBank.
            soundBank.PlayCue("solo_choice");
        }

        /// <summary>
        /// Spins until any open Guide dialog closes, because the Guide cannot open a second box
        /// while one is visible, then opens a one-button alert whose callback, nothing, just
        /// completes it. The method returns as soon as the box is opened, without waiting for the
        /// player.
        /// </summary>
        public static void storageWarning(String warning)
        {

            while (Guide.IsVisible)
            {
            }
            string[] options = { "Ok" };

            // Show the message box
            Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox("Captain Meltdown says:", warning, options, 0, MessageBoxIcon.Alert, new AsyncCallback(nothing),
                null);
        }
        /// <summary>
        /// Uses the same wait-then-show pattern as storageWarning, but the only button is Quit and
        /// the callback thenQuit exits once the box is dismissed; the game keeps running until
        /// then.
        /// </summary>
        public void messageBeforeQuit(String warning)
        {

            while (Guide.IsVisible)
            {
            }
            string[] options = { "Quit" };

            // Show the message box
            Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox("Captain Meltdown says:", warning, options, 0, MessageBoxIcon.Alert, new AsyncCallback(thenQuit),
                null);
        }

        /// <summary>
        /// Completes the asynchronous message box; EndShowMessageBox has to be called to finish the
        /// operation even though the chosen button is not used.
        /// </summary>
        public static void nothing(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
            return;
        }
        /// <summary>
        /// Completes the message box and then exits, whichever button closed it.
        /// </summary>
        public void thenQuit(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
            this.Exit();
            return;
        }
        /// <summary>
        /// Completes the device selector and initializes our storage container
        /// with the selected storage device.
        /// </summary>
        public static void processStorage(IAsyncResult result)

        {
            // The selector is opened from the title screen, and the completed result yields the
            // device handed to Stores, which the high-score code reads and writes; a null or
            // incomplete result leaves Stores uninitialised.
            if (result != null && result.IsCompleted)
            {

                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);

                Stores.Initialize(device);

            }

        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Each name is joined with the platform's directory separator, so every texture is
            // looked up in the sprites folder under Content.RootDirectory.
            backgroundTexture = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "Background");
            backfade = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "backfade");
            character = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "character");
            bloodcellwhite = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "bloodcellwhite");
            titlepic = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "title");
            menu = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "menu");
            spaceman = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "spaceman");
            asteroid = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "asteroid");
            smoke = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "smoke");
            fire = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "fireball");
            combo_up = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "combo_up");
            level_up = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "level_up");
            combo_bonus = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "combo_bonus");
            help = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "help");
            play = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "play");
            exit = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "quit");
            helpimg0 = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "help_0");
            helpimg1 = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "help_1");
            helpimg2 = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "help_2");
            helpimg3 = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "help_3");
            allclear = Content.Load<Texture2D>("sprites" + Path.DirectorySeparatorChar + "allclear");

            // The audio files are opened by path rather than through Content; the engine is
            // created first because both banks take it as an argument.
            audioEngine = new AudioEngine(@"Content\audio" + Path.DirectorySeparatorChar + "audio.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\audio" + Path.DirectorySeparatorChar + "audio.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\audio" + Path.DirectorySeparatorChar + "audio.xsb");
            soundBank.PlayCue("dramaticwhoosh25");

            font = Content.Load<SpriteFont>("fonts" + Path.DirectorySeparatorChar + "font");

            width = graphics.GraphicsDevice.Viewport.Width;
            height = graphics.GraphicsDevice.Viewport.Height;
            tilew = 40;
            // tilew makes the grid about 80 percent of the screen width, and integer division
            // truncates at each step. For example, with a 1280-pixel viewport and a grid_width of
            // 20: 1280/100 = 12, 12*80 = 960, 960/20 = 48 pixels per tile, so xoff = (1280 -
            // 960)/2 = 160. The height is not fitted, so yoff goes negative if grid_height tiles
            // are taller than the screen.
            tilew = width / 100 * 80 / GameState.grid_width;
            xoff = (width - tilew * GameState.grid_width) / 2;
            yoff = (height - tilew * GameState.grid_height) / 2;

            viewportRect = new Rectangle(0, 0,
                width,
                height);

            //can create various matrices here that we will need for 3D

            //view project field of view 
            //45 degree field of view,viewpoint is similar to getting arm's length away from a monitor 
            //the aspect ratio calc makes sure that the image does not deform if the screen is resized 
            // play with near and far planes (finite) to avoid certain artefacts

            Matrix position = Matrix.CreateLookAt(new Vector3(0, 0, cameraDistance),
                    new Vector3(0, 1, 0), Vector3.Up);
            world = Matrix.CreateRotationY(MathHelper.ToRadians(115)) * Matrix.CreateScale(.5f);
            proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                        GraphicsDevice.Viewport.AspectRatio, .01f, 200f);
            // The matrices compose left to right: the view is turned by cameraRotation about Y,
            // tilted by cameraArc about X, then seen from cameraDistance along Z toward (0,1,0),
            // and finally shifted 1.3 units along X so the avatar stands beside the centred menu.
            view = Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation)) * Matrix.CreateRotationX(MathHelper.ToRadians(cameraArc)) * position * Matrix.CreateTranslation(1.3f, 0, 0);

            Matrix positionGame = Matrix.CreateLookAt(new Vector3(0, 0, cameraDistance),
                   new Vector3(0, 1, 0), Vector3.Up);
            // This world matrix turns the avatar 90 degrees about X, shrinks it to a quarter, and
            // only then moves it up one unit, so the translation is not scaled.
            worldGame = Matrix.CreateRotationX(MathHelper.ToRadians(90))* Matrix.CreateScale(.25f) * Matrix.CreateTranslation(0f, 1, 0);

            projGame = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                        GraphicsDevice.Viewport.AspectRatio, .01f, 200f);
            viewGame = Matrix.CreateRotationY(MathHelper.ToRadians(0)) * Matrix.CreateRotationX(MathHelper.ToRadians(0)) *positionGame;

            // The four animations are created once here; anim starts in the resting pose, and the
            // helpers switch it by calling Play with one of these entries.
            avatarAnimations = new AvatarAnimation[4];
            avatarAnimations[0] = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            avatarAnimations[1] = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
            avatarAnimations[2] = new AvatarAnimation(AvatarAnimationPreset.Clap);
            avatarAnimations[3] = new AvatarAnimation(AvatarAnimationPreset.MaleIdleLookAround);

            anim = new AvatarBlendedAnimation(avatarAnimations[0]);
            base.LoadContent();

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Builds a fresh ThreeDScene labelled with the gamertag or "Guest" and resets the shared
        /// gamestate: three lives; level, score, combo bonus and shields set to zero; an empty
        /// character list; and the player at the screen centre measured from the grid origin. For
        /// example, width 1280 and xoff 160 give X = 640 - 160 = 480. It leaves gamestate.state
        /// alone, so callers set that themselves.
        /// </summary>
        protected void NewLevel()
        {
            scene = new ThreeDScene();
            String name = "Guest";
            if (gamer != null)
            {
                name = gamer.Gamertag;
            }
            scene.init(graphics, this.Content, gamestate, name);
            gamestate.lives = 3;
            avatarDance();
            characters = new ArrayList();
            gamestate.player.locSize.X = width / 2 - xoff;
            gamestate.player.locSize.Y = height / 2 - yoff;

            gamestate.level = 0;
            gamestate.score = 0;
            gamestate.combo_bonus = 0;
            gamestate.shields = 0;
        }
        /// <summary>
        /// Callback for BeginGetProfile: it stores the profile and its picture, which getAvatar
        /// waits for before it builds renderers. If gamer was cleared before the callback arrives,
        /// nothing is read or stored.
        /// </summary>
        private void processGamer(IAsyncResult result)
        {
            if (gamer != null)
            {
                profile = gamer.EndGetProfile(result);
                profilepic = profile.GamerPicture;
            }


        }

        /// <summary>
        /// Plays the celebrate animation for animCountMax Updates; the counter is set even when
        /// anim is still null, which is the case when this runs from Initialize.
        /// </summary>
        public static void avatarDance()
        {
            animCount = animCountMax;
            if (anim == null)
            {
                return;
            }
            anim.Play(avatarAnimations[1]);

        }
        /// <summary>
        /// Plays the clap animation for animCountMax Updates; it has no null check, so it relies on
        /// LoadContent having already created anim, which holds for the menu actions that call it.
        /// </summary>
        public static void avatarClap()
        {
            animCount = animCountMax;
            anim.Play(avatarAnimations[2]);


        }
        /// <summary>
        /// Sets the same countdown and plays the same animation entry as avatarClap.
        /// </summary>
        private void avatarWalk()
        {
            animCount = animCountMax;
            anim.Play(avatarAnimations[2]);

        }
        /// <summary>
        /// Plays the look-around animation for three times the usual length, 360 Updates; getAvatar
        /// starts it when it builds a new renderer.
        /// </summary>
        private void avatarIdle()
        {
            animCount = animCountMax * 3;
            anim.Play(avatarAnimations[3]);

        }
        /// <summary>
        /// Get input from user before they are signed in. We have to allow any player to 
        /// initiate the game, hence separate checks.
        /// </summary>
        protected bool getStartFromAnyPad()
        {
            // The pads are checked from One to Four, and the first connected pad holding Start
            // wins, so if two press together the lower index is chosen; that index is stored in
            // pad for all later input.
            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            if (pad1.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed)
                {
                    pad = PlayerIndex.One;
                    return true;
                }
            }

            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            if (pad2.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
                {
                    pad = PlayerIndex.Two;
                    return true;
                }
            }
            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            if (pad3.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed)
                {
                    pad = PlayerIndex.Three;
                    return true;
                }
            }

            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);
            if (pad4.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
                {
                    pad = PlayerIndex.Four;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans the pads in the same way for A but leaves pad unchanged, so the sign-out prompt
        /// can be dismissed from any controller.
        /// </summary>
        protected bool getAFromAnyPad()
        {
            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            if (pad1.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
                {
                    return true;
                }
            }

            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            if (pad2.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed)
                {
                    return true;
                }
            }
            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            if (pad3.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed)
                {
                    return true;
                }
            }

            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);
            if (pad4.IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called every Update while hasGamer is set. It drops the gamer if it is no longer in
        /// Gamer.SignedInGamers, tracks whether the chosen pad is connected, and, when no gamer is
        /// held, takes whoever is signed in on pad and starts fetching the profile.
        /// </summary>
        protected void getGamerDetails()
        {
            if (gamer != null)
            {
                //look at gamer
                bool isLive = false;
                foreach (SignedInGamer g in Gamer.SignedInGamers)
                {
                    if (g == gamer)
                    {
                        isLive = true;
                    }
                }
                // On sign-out, every field taken from the gamer is cleared and hasGamer drops so
                // the per-frame checks stop; pleaseSignIn then holds Update on the prompt until A
                // is pressed, which returns to the title state.
                if (!isLive)
                {
                    gamer = null;
                    profile = null;
                    profilepic = null;
                    avatarRenderer = null;
                    avatarDescription = null;
                    pleaseSignIn = true;
                    hasGamer = false;
                    return;
                }
            }

            if (gamer != null)
            {
                // pleaseConnect follows the pad every frame, so plugging it back in clears the
                // prompt on the next Update.
                if (GamePad.GetState(pad).IsConnected == false)
                {
                    pleaseConnect = true;
                }
                else
                {
                    pleaseConnect = false;
                }
            }
            else
            {
                pleaseConnect = false;
            }

            // Reached only with hasGamer set and no gamer held: the indexer returns the gamer
            // signed in on pad, and the null check covers a pad with nobody signed in, which
            // leaves play running as Guest and tries again next frame.
            if ((gamer == null) && hasGamer)
            {
                gamer = Gamer.SignedInGamers[pad];
                if (gamer != null)
                {
                    try
                    {
                        // If starting the request throws, every field taken from the gamer is
                        // reset; hasGamer stays set, so the next frame starts the lookup over.
                        gamer.BeginGetProfile(new AsyncCallback(processGamer), gamer);
                    }
                    catch (Exception e)
                    {
                        e.ToString();
                        gamer = null;
                        profilepic = null;
                        avatarRenderer = null;
                        avatarDescription = null;
                        profile = null;

                    }
                }
            }
        }
        /// <summary>
        /// Get Avatar if any for gamer specified and create renderer.
        /// </summary>
		protected void getAvatar()
        {
            // Runs every frame but builds the renderers only once, after processGamer has stored a
            // profile and before any description exists. The two renderers share the description,
            // one with the menu matrices and one with the game matrices. If construction throws,
            // the description and avatarRenderer are cleared so the next frame tries again.
            if (profile != null)
            {

                //do it as seprate step - if no avatar or break encountered don't create 
                if (avatarDescription == null)
                {
                    if (gamer.Avatar != null)
                    {
                        try
                        {
                            avatarDescription = gamer.Avatar;
                            avatarRenderer = new AvatarRenderer(avatarDescription);
                            avatarRendererGame = new AvatarRenderer(avatarDescription);
                            avatarRenderer.World = world;
                            avatarRenderer.Projection = proj;
                            avatarRenderer.View = view;

                            avatarRendererGame.World = worldGame;
                            avatarRendererGame.Projection = projGame;
                            avatarRendererGame.View = viewGame;
                            avatarIdle();
                        }
                        catch (Exception e)
                        {
                            e.ToString();
                            avatarDescription = null;
                            avatarRenderer = null;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            // Update the sound engine (necessary to prevent memory leaks).
            audioEngine.Update();

            // In trial mode play is capped: once the zero-based level passes 4 during play (shown
            // on screen as "Level: 6"), the game moves to state 6, saves the score and opens a
            // message box. Returning here skips the rest of this Update, and the state change
            // stops this branch from firing again.
            if (Guide.IsTrialMode)
            {
                if (gamestate.level > 4)
                {
                    if (gamestate.state == 1)
                    {
                        gamestate.state = 6;
                        saveHighScoreNow();
                        storageWarning("Thanks for trying out ANTIBODY. You've got to the end of this trial, if you liked playing, please consider buying ANTIBODY. \n\n Thanks for playing!\n\nt.a.c.s");
                        return;
                    }
                }
            }
            // The background characters move only during play with no help showing; on the menus
            // they are still drawn but stay still.
            if ((gamestate.state == 1) && (helpActive==false))
            {
                updateP(gameTime);
            }
            //These checks need to be done all the time in case the gamer has changed something.

            if (hasGamer)
            {
                getGamerDetails();
            }

            if (hasGamer)
            {
                getAvatar();
            }

            // The countdown switches back to the resting pose when it reaches 1, not 0: starting
            // from 120, the switch happens on the 119th Update. Once the counter reaches 0 it
            // stays there until a helper sets it again.
            if (anim != null)
            {
                if (animCount > 0)
                {
                    animCount--;
                }
                if (animCount == 1)
                {
                    anim.Play(avatarAnimations[0]);
                }
                anim.Update(gameTime.ElapsedGameTime, true);
            }

            // The sign-out prompt ignores every input except A on any pad, which sends the game
            // back to the title screen (state 4).
            if (pleaseSignIn)
            {
                //Must receive input before returning.
                if (getAFromAnyPad())
                {
                    gamestate.state = 4;
                    pleaseSignIn = false;
                };
                base.Update(gameTime);
                egtf += 0.1;

                return;

            }
            // Title screen: Start on any pad picks the controller, opens the storage device
            // selector, moves to the main menu and sets hasGamer so that later frames look up the
            // gamer on that pad. The presence modes here and below are set as raw
            // GamerPresenceMode numbers.
            if (gamestate.state == 4)
            {
                if (getStartFromAnyPad())
                {

                    Guide.BeginShowStorageDeviceSelector(new AsyncCallback(processStorage), null);
                    gamestate.state = 0;
                    hasGamer = true;
                }
                if (gamer != null)
                {
                    gamer.Presence.PresenceMode = (GamerPresenceMode)0;
                }
                base.Update(gameTime);
                egtf += 0.1;
                return;
            }
            // While the chosen pad is unplugged, this returns before input is read and before
            // base.Update, so game components are not updated until the pad is back.
            if (pleaseConnect)
            {
                //bail out until the gamer plugs the controller back in...or moves to another.
                return;
            }

            // Process input next.

            bool menu_selected = false;
            bool menu_to_help = false;
            // menu_selected and menu_to_help are true only on the frame A or Start goes down while
            // reset_menu is armed, and both can fire on the same frame. reset_menu re-arms only
            // when Start, A and B are all up, so holding A for ten frames gives a single
            // menu_selected, on the first frame.
            if (reset_menu == true)
            {
                GamePadState gs = GamePad.GetState(pad);
                if (gs.Buttons.A == ButtonState.Pressed)
                {
                    menu_selected = true;
                    reset_menu = false;
                }
                gs = GamePad.GetState(pad);

                if (gs.Buttons.Start == ButtonState.Pressed)
                {
                    menu_to_help = true;
                    reset_menu = false;
                }
            }
            else
            {
                GamePadState gs = GamePad.GetState(pad);
                if (gs.Buttons.Start != ButtonState.Pressed)
                {
                    gs = GamePad.GetState(pad);
                    if (gs.Buttons.A != ButtonState.Pressed)
                    {
                        gs = GamePad.GetState(pad);
                        if (gs.Buttons.B != ButtonState.Pressed)
                        {
                            reset_menu = true;
                        }
                    }
                }

            }

            // Game over (state 6): only Start leaves it, going back to the main menu, and the
            // score table drawn by drawFailToMenu stays up until then.
            if (gamestate.state == 6)
            {
                if (menu_to_help == true)
                {
                    gamestate.state = 0;
                }
            }
            else
            {
                // During play, Start opens the pause menu (state 5) unless help is showing, and
                // actionGame still runs this frame. The score is saved whenever play has ended
                // (state 6) or the level is cleared.
                if (gamestate.state == 1)
                {
                    if (helpActive == false)
                    {
                        if (menu_to_help == true)
                        {
                            soundBank.PlayCue("goop11");
                            gamestate.state = 5;
                        }

                    }
                    actionGame(gameTime);
                    if ((gamestate.state == 6) || (gamestate.clear == true))
                    {
                        saveHighScoreNow();
                    }
                    if (gamestate.dificulty == 6)
                    {
                        if (gamer != null)
                        {
                            gamer.Presence.PresenceMode = (GamerPresenceMode)17;
                        }
                    }
                    if (gamestate.dificulty == 4)
                    {
                        if (gamer != null)
                        {
                            gamer.Presence.PresenceMode = (GamerPresenceMode)16;
                        }
                    }
                }
                else
                {
                    if (gamestate.state == 0)
                    {
                        if (actionMenu(3) == false)
                        {
                            if (menu_selected == true)
                            {
                                doMenuAction();

                            }
                            if (gamer != null)
                            {
                                gamer.Presence.PresenceMode = (GamerPresenceMode)46;
                            }
                        }
                    }
                    else if (gamestate.state == 5)
                    {
                        // Pause menu: focus moves the same way as on the main menu, but a
                        // selection goes to doMenuActionInGame.
                        if (actionMenu(3) == false)
                        {
                            if (menu_selected == true)
                            {
                                doMenuActionInGame();
                            }
                        }
                    }

                }
            }
            // egtf advances only on frames that reach this point or one of the two prompt branches
            // above.
            base.Update(gameTime);
            egtf += 0.1;

        }


        /// <summary>
        /// Advances every character and keeps the background populated; it returns at once while a
        /// Guide dialog is open. count is taken before removal, so cells removed this frame still
        /// count. While it is under 20, each frame adds one cell and one TYPE_ONE sprite. For
        /// example, with 17 cells alive and none removed, the next three frames each add a pair,
        /// ending at 20 cells.
        /// </summary>
        protected void updateP(GameTime gameTime)
        {

            //don't update while in Trial mode messag is displayed!
            if (Guide.IsVisible)
            {
                return;
            }

            ArrayList remove = new ArrayList();
            ArrayList add = new ArrayList();
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.type == Character.TYPE_CELL)
                {
                    count++;
                }
                if (c.update(width, height))
                {
                    remove.Add(c);
                }

            }
            // Entries are removed after the loop because an ArrayList cannot be changed while it
            // is being enumerated.
            foreach (Character c in remove)
            {
                characters.Remove(c);
            }
            foreach (Character c in add)
            {
                characters.Add(c);
            }
            if (count < 20)
            {

                Character c = new Character(Character.TYPE_CELL);
                characters.Add(c);
                c.randomiseLocation(width, height);
                Character i = new Character(Character.TYPE_ONE);
                characters.Add(i);
                i.randomiseLocationGem(width, height);
            }

        }
        /// <summary>
        /// Saves under the gamertag, or "Guest" when no gamer is signed in, and keeps the returned
        /// row index for drawFailToMenu to highlight.
        /// </summary>
        private void saveHighScoreNow()
        {

            String name = "Guest";
            if (gamer != null)
            {
                name = gamer.Gamertag;
            }
            whichScore = Stores.SaveHighScore(name, gamestate.level, gamestate.score);
        }

        /// <summary>
        /// Draws an option centred on (x, y): at full size and rocking when focused, and at a third
        /// of its size and still otherwise. The rocking angle is sin(egtf / 5) / 8 radians, at most
        /// 0.125 (about 7 degrees); since egtf grows by 0.1 per Update, one full swing takes about
        /// 314 Updates.
        /// </summary>
        private void drawOption(SpriteBatch sb, Texture2D tex, Boolean focus, int x, int y)
        {
            int width = tex.Width;
            int height = tex.Height;
            float size = 1;
            if (focus == false)
            {
                size = size / 3;
                width = width / 3;
                height = height / 3;
            }
            sb.Draw(tex, new Vector2(x, y), null, Color.WhiteSmoke,
               (focus == true ? ((float)Math.Sin((egtf / 5)) / 8) : 0), new Vector2(tex.Width / 2, tex.Height / 2), size, SpriteEffects.None, 0);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            // Draws back to front: scrolling background, cells, fade, then one overlay picked by
            // priority (sign-out prompt, level cleared, unplugged pad, then the current state),
            // then help pages, and last the 3D avatar after the depth buffer is cleared. Each
            // early return ends the SpriteBatch and calls base.Draw, so the batch is never left
            // open.
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            //for top screen
            backgroundSlip++;
            Rectangle dest = new Rectangle(viewportRect.X, viewportRect.Y, viewportRect.Width, viewportRect.Height);
            // Offsetting by backgroundSlip modulo the width, then drawing a second copy one width
            // further left, covers the whole screen. For example, width 1280 and backgroundSlip
            // 1500 give an offset of 220, so the copies span 220..1500 and -1060..220.
            dest.Offset(backgroundSlip % dest.Width, 0);
            spriteBatch.Draw(backgroundTexture, dest, Color.White);
            dest.Offset(-dest.Width, 0);
            spriteBatch.Draw(backgroundTexture, dest, Color.White);
            drawBloodCells();
            spriteBatch.Draw(backfade, viewportRect, Color.White);

            if (pleaseSignIn)
            {
                // The prompt panel is a square as tall as the screen, centred horizontally, with
                // the message on the vertical centre line.
                int bWidth = height;
                spriteBatch.Draw(menu, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);

                String string1 = "You have signed out.";
                spriteBatch.DrawString(font, string1, new Vector2((width - (font.MeasureString(string1).X)) / 2, height / 2), Color.White);
                spriteBatch.End();
                base.Draw(gameTime);
                return;
            }
            // A cleared level is handled here in Draw: the scene is dropped and the state is set
            // to the main menu, and the all-clear image is drawn every frame until doMenuAction
            // clears the flag on the next selection.
            if (gamestate.clear == true)
            {
                scene = null;
                gamestate.state = 0;
                int bWidth = height;

                spriteBatch.Draw(allclear, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                spriteBatch.End();
                base.Draw(gameTime);
                return;


            }
            if (pleaseConnect)
            {
                int bWidth = height;
                spriteBatch.Draw(menu, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);

                String string1 = "Please connect controller.";
                spriteBatch.DrawString(font, string1, new Vector2((width - (font.MeasureString(string1).X)) / 2, height / 2), Color.White);
                spriteBatch.End();
                base.Draw(gameTime);
               return;

            }

            // States 6 and 5 draw the still game under their panels, state 0 draws the menu only
            // when help is off, and state 4 draws the title with its prompt.
            if (gamestate.state == 6)
            {
                drawGame();
                drawFailToMenu();
            }
            else
            {
                if (gamestate.state == 1)
                {
                    drawGame();
                }
                else
                {
                    if ((gamestate.state == 5))
                    {
                        drawGame();
                        drawQuitToMenu();
                    }
                    else if (gamestate.state == 0)
                    {
                        if (helpActive == false)
                        {
                            // The menu panel is a square 80 percent of the screen height; the
                            // three options step down diagonally, each 100 pixels lower and 40
                            // pixels further left than the one before.
                            int bWidth = height * 80 / 100;
                            spriteBatch.Draw(menu, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                            if (profilepic != null)
                            {
                                // The profile picture is centred in the band above the grid: with
                                // yoff 100 its top is at (100 - 64)/2 = 18, and when yoff is 64 or
                                // less it is pinned to the top edge.
                                spriteBatch.Draw(profilepic, new Rectangle((width - 64) / 2, yoff > 64 ? (yoff - 64) / 2 : 0, 64, 64), Color.White);
                                spriteBatch.DrawString(font, gamer.Gamertag, new Vector2(xoff, ((yoff + GameState.grid_height * tilew) + 10)), Color.Orange);

                            }
                            drawOption(spriteBatch, play, menuoffset == 0, (width / 2) + 80, (height / 2) - 50);
                            drawOption(spriteBatch, help, menuoffset == 1, (width / 2) + 40, (height / 2) + 50);
                            drawOption(spriteBatch, exit, menuoffset == 2, (width / 2), (height / 2) + 150);
                        }
                    }
                    else if (gamestate.state == 4)
                    {
                        spriteBatch.Draw(titlepic, new Rectangle((width - titlepic.Width) / 2, (height - titlepic.Height) / 2, titlepic.Width, titlepic.Height), Color.White);

                        if (profilepic != null)
                        {
                            spriteBatch.Draw(profilepic, new Rectangle((width - 64) / 2, yoff > 64 ? (yoff - 64) / 2 : 0, 64, 64), Color.White);

                        }
                        // The prompt bobs up to 10 pixels around the line just under the title,
                        // following sin(egtf).
                        spriteBatch.DrawString(font, "press start", new Vector2((width - (font.MeasureString("press start").X)) / 2, (height - titlepic.Height) / 2 + titlepic.Height + (int)(Math.Sin(egtf) * 10)), Color.White);


                    }

                }
            }

            if (helpActive)
            {
                // Help pages use the same 80 percent square; helpPage 4, reached when the last
                // page is dismissed, is never drawn because helpActive is already false by then.
                int bWidth = height * 80 / 100;
                switch (helpPage)
                {
                    case 0:
                        spriteBatch.Draw(helpimg0, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                        break;
                    case 1:
                        spriteBatch.Draw(helpimg1, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                        break;
                    case 2:
                        spriteBatch.Draw(helpimg2, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                        break;
                    case 3:
                        spriteBatch.Draw(helpimg3, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
                        break;
                }
            }

            spriteBatch.End();
            // The depth buffer is cleared after the sprite pass so the avatar's depth test starts
            // fresh; the avatar is drawn only once getAvatar has built a renderer.
            GraphicsDevice.Clear(ClearOptions.DepthBuffer, Color.DarkSlateBlue, 1, 0);
            if (avatarRenderer != null)
            {
                avatarRenderer.Draw(
                    anim.BoneTransforms, anim.Expression);
            }

            base.Draw(gameTime);

        }
        /// <summary>
        /// Draws only the TYPE_CELL entries, using the asteroid texture rotated about its centre
        /// into each character's locSize rectangle.
        /// </summary>
        private void drawBloodCells()
        {
            foreach (Character c in characters)
            {
                if (c.type == Character.TYPE_CELL)
                {

                    spriteBatch.Draw(asteroid, c.locSize, null, Color.White, c.rotation, new Vector2(asteroid.Width / 2, asteroid.Height / 2), SpriteEffects.None, 0);
                }



            }
        }
        /// <summary>
        /// Draws the TYPE_ONE entries with the bloodcellwhite texture at each one's rotation; only
        /// drawGame calls this, so these sprites appear only in states 1, 5 and 6.
        /// </summary>
        private void drawPlayers()
        {

            foreach (Character c in characters)
            {
                if (c.type == Character.TYPE_ONE)
                {

                    spriteBatch.Draw(bloodcellwhite, new Rectangle(c.locSize.X, c.locSize.Y, c.locSize.Width, c.locSize.Height), null, Color.White, c.rotation, new Vector2(character.Width / 2, character.Height / 2), SpriteEffects.None, 0);
                }



            }

        }
        /// <summary>
        /// Ends the caller's SpriteBatch so the 3D scene can draw straight to the device, then
        /// begins a new batch and leaves it open for the caller to end. On top it draws the profile
        /// picture, the lives below the grid and the one-based level above it; for example,
        /// gamestate.level 0 shows "Level: 1".
        /// </summary>
        private void drawGame()
        {
            drawPlayers();
            spriteBatch.End();

            if (scene != null)
            {
                    scene.draw(GraphicsDevice);


            }


            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            if (profilepic != null)
            {
                spriteBatch.Draw(profilepic, new Rectangle((width - 64) / 2, yoff > 64 ? (yoff - 64) / 2 : 0, 64, 64), Color.White);

            }
            spriteBatch.DrawString(font, " Lives: " + gamestate.lives, new Vector2(xoff, yoff + GameState.grid_height * tilew + 3), myLightOrange);
            spriteBatch.DrawString(font, " Level: " + (gamestate.level + 1), new Vector2(xoff, yoff - 40), myLightOrange);
            // The Shield label shows only while the shield is off and its power is at
            // SHIELD_POWER_MAX.
            if (scene != null)
            {
                if (scene.shieldOn == false)
                {
                    if (scene.shieldPower == scene.SHIELD_POWER_MAX)
                    {
                        spriteBatch.DrawString(font, "Shield", new Vector2(width - xoff - (130), yoff - 40), myLightOrange);
                    }
                }
            }

        }


        /// <summary>
        /// Converts grid cell (x, y) to the pixel centre of that tile and draws graph there at tile
        /// size times size; for example, with tilew 48 and xoff 160, column 2 is centred at 2*48 +
        /// 160 + 24 = 280.
        /// </summary>
        private void drawRotmenu(int x, int y, float size, float rot, Texture2D graph)
        {
            if (rot == MathHelper.ToRadians(180))
            {
                drawRotExactmenu(x * tilew + xoff + tilew / 2, y * tilew + yoff + tilew / 2, tilew, tilew, size, rot, graph);
            }
            else
            {
                drawRotExactmenu(x * tilew + xoff + tilew / 2, y * tilew + yoff + tilew / 2, tilew, tilew, size, rot, graph);
            }
        }
        /// <summary>
        /// Draws graph into a w-by-h rectangle scaled by size, placed at (x, y) and rotated by rot.
        /// </summary>
        private void drawRotExactmenu(int x, int y, int w, int h, float size, float rot, Texture2D graph)
        {
            spriteBatch.Draw(graph, new Rectangle(x, y, (int)(w * size), (int)(h * size)), null, Color.White, rot, new Vector2(red.Width / 2, red.Height / 2), SpriteEffects.None, 0);
        }
        /// <summary>
        /// Draws the pause panel with three labels 60 pixels apart around the centre; the focused
        /// label is coloured myOrange and two character markers move to its row. For example,
        /// height 720 puts the labels at 300, 360 and 420 and the markers' tops at 275 + 60 *
        /// menuoffset.
        /// </summary>
        private void drawQuitToMenu()
        {

            int bWidth = height * 80 / 100;
            spriteBatch.Draw(menu, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
            spriteBatch.Draw(character, new Rectangle(width / 2 - 170, (height - 70) / 2 - 50 + menuoffset * 60, 70, 70), Color.White);
            spriteBatch.Draw(character, new Rectangle(width / 2 + (100), (height - 70) / 2 - 50 + menuoffset * 60, 70, 70), Color.White);
            Color col = Color.White;
            String towrite = "continue";
            if (menuoffset == 0)
            {
                col = myOrange;
            }
            spriteBatch.DrawString(font, towrite, new Vector2((width - (font.MeasureString(towrite).X)) / 2, (height) / 2 - 60), col);

            col = Color.White;
            towrite = "help";
            if (menuoffset == 1)
            {
                col = myOrange;
            }
            spriteBatch.DrawString(font, towrite, new Vector2((width - (font.MeasureString(towrite).X)) / 2, (height) / 2), col);

            col = Color.White;
            towrite = "quit/menu";
            if (menuoffset == 2)
            {
                col = myOrange;
            }
            spriteBatch.DrawString(font, towrite, new Vector2((width - (font.MeasureString(towrite).X)) / 2, (height) / 2 + 60), col);

        }
        /// <summary>
        /// Lists the first five stored scores as rank, name and level, 33 pixels apart, with the
        /// row saved this game in myOrange; it reads Stores.theData directly, so it relies on
        /// Stores holding data when play ends.
        /// </summary>
        private void drawFailToMenu()
        {

            int bWidth = height * 80 / 100;
            spriteBatch.Draw(menu, new Rectangle((width - bWidth) / 2, (height - bWidth) / 2, bWidth, bWidth), Color.White);
            String towrite;

            for (int i = 0; i < 5; i++)
            {
                towrite = (i + 1) + ": " + Stores.theData.PlayerName[i] + " L" + Stores.theData.Level[i];
                spriteBatch.DrawString(font, towrite, new Vector2((width / 2) - 170, (height) / 2 - 80 + 33 * i), (i == whichScore) ? myOrange : Color.White);

            }

            towrite = "press start";
            spriteBatch.DrawString(font, towrite, new Vector2((width - (font.MeasureString(towrite).X)) / 2, (height) / 2 + 120), Color.Orange);
        }
        /// <summary>
        /// Moves the focus between menu options; returns true while the help pages are shown.
        /// </summary>
        private bool actionMenu(int max)
        {
            // While help is showing, input goes to actionHelp, and returning true tells the caller
            // not to act on a selection.
            if (helpActive)
            {
                actionHelp();
                return true;
            }
            xval = GamePad.GetState(pad).ThumbSticks.Left.X;
            yval = GamePad.GetState(pad).ThumbSticks.Left.Y;


            // A step needs the stick past 0.5 or a D-pad press, and moves the focus once; the
            // latch then waits until the stick is back inside 0.3 on both axes and the D-pad is
            // released. The gap between 0.5 and 0.3 stops a stick resting near the threshold from
            // stepping again. The focus is clamped to 0..max-1, but the sound plays even at an
            // edge.
            if (reset == true)
            {

                float test = 0.5f;
                float value = test * -1;
                if ((yval < value)
                    || GamePad.GetState(pad).DPad.Down == ButtonState.Pressed)
                {
                    reset = false;
                    if (menuoffset < (max - 1))
                    {
                        menuoffset++;
                    }
                    soundBank.PlayCue("organic_nav_10");
                }
                if ((yval > test)
                    || GamePad.GetState(pad).DPad.Up == ButtonState.Pressed)
                {
                    reset = false;
                    if (menuoffset > 0)
                    {
                        menuoffset--;
                    }
                    soundBank.PlayCue("organic_nav_10");
                }

            }
            else
            {
                float test = 0.3f;
                float value = test * -1;
                if (xval < test && xval > value && yval < test && yval > value)
                {
                    if (GamePad.GetState(pad).DPad.Down != ButtonState.Pressed)
                    {
                        if (GamePad.GetState(pad).DPad.Up != ButtonState.Pressed)
                        {
                            reset = true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Each A press turns one page, and reaching page 4 closes help. The press clears reset,
        /// which re-arms only after A and B are both released, so holding A turns just one page.
        /// </summary>
        private void actionHelp()
        {
            if (reset == true)
            {
                if (GamePad.GetState(pad).Buttons.A == ButtonState.Pressed)
                {
                    //help the code will loop round but we need the user to release the button.
                    helpPage++;
                    if (helpPage == 4)
                    {
                        helpActive = false;
                    }
                    reset = false;
                    return;
                }
            }
            else
            {
                if (GamePad.GetState(pad).Buttons.A != ButtonState.Pressed)
                {
                    if (GamePad.GetState(pad).Buttons.B != ButtonState.Pressed)
                    {
                        reset = true;
                    }
                }
            }



        }
        /// <summary>
        /// Handles play input each frame: passes the pad to the scene, moves both player records
        /// from the left stick, and sets gamestate.flying while A is held. Stick Y is negated
        /// because it is positive upward while screen Y grows downward. For example, a stick X of
        /// 0.75 moves player by (int)7.5 = 7 pixels and gamestate.player by (int)3.0 = 3.
        /// </summary>
        private void actionGame(GameTime gameTime)
        {
            if (helpActive)
            {
                actionHelp();
                return;
            }
            //update the 3d scene if there is one..
            if (scene != null)
            {
                scene.update(GamePad.GetState(pad));
            }
            player.locSize.X += (int)(GamePad.GetState(pad).ThumbSticks.Left.X * 10);
            player.locSize.Y += (int)(GamePad.GetState(pad).ThumbSticks.Left.Y * 10) * -1;
            player.bound(width, height);

            xval = GamePad.GetState(pad).ThumbSticks.Left.X;
            yval = GamePad.GetState(pad).ThumbSticks.Left.Y;
            if (Guide.IsVisible == false)
            {
                gamestate.player.locSize.X += (int)(xval * 4);
                gamestate.player.locSize.Y -= (int)(yval * 4);
            }
            // gamestate.player is clamped to the grid's pixel area, 0 to grid_width*tilew - 1;
            // with 20 tiles of 48 pixels that is 0..959.
            if (gamestate.player.locSize.X > (GameState.grid_width * tilew) - 1)
            {
                gamestate.player.locSize.X = (GameState.grid_width * tilew) - 1;
            }
            if (gamestate.player.locSize.X < 0)
            {
                gamestate.player.locSize.X = 0;
            }
            if (gamestate.player.locSize.Y > (GameState.grid_height * tilew) - 1)
            {
                gamestate.player.locSize.Y = (GameState.grid_height * tilew) - 1;
            }
            if (gamestate.player.locSize.Y < 0)
            {
                gamestate.player.locSize.Y = 0;
            }
            // Holding A sets flying and also clears reset, so B is ignored until A, B and every
            // D-pad direction are released.
            if (GamePad.GetState(pad).Buttons.A == ButtonState.Pressed)
            {
                gamestate.flying = 1;
                reset = false;
            }
            else
            {
                gamestate.flying = 0;
            }
            if (reset == true)
            {
                if (GamePad.GetState(pad).Buttons.B == ButtonState.Pressed)
                {
                    reset = false;
                    return;
                }
            }
            else
            {
                if (GamePad.GetState(pad).Buttons.A != ButtonState.Pressed)
                {
                    if (GamePad.GetState(pad).Buttons.B != ButtonState.Pressed)
                    {
                        if (GamePad.GetState(pad).DPad.Down != ButtonState.Pressed)
                        {
                            if (GamePad.GetState(pad).DPad.Up != ButtonState.Pressed)
                            {
                                if (GamePad.GetState(pad).DPad.Right != ButtonState.Pressed)
                                {
                                    if (GamePad.GetState(pad).DPad.Left != ButtonState.Pressed)
                                    {
                                        reset = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Acts on the main-menu focus. While the level-cleared image is up, the first selection
        /// only dismisses it. Play restarts at level 0 with difficulty 4 through NewLevel and
        /// enters state 1. Help opens page 0 and clears reset, so the A press that chose it does
        /// not also turn a page. Exit quits at once, or in trial mode after the message box.
        /// </summary>
        private void doMenuAction()
        {
            avatarClap();
            if (gamestate.clear == true)
            {
                gamestate.clear = false;
                return;
            }

            if (menuoffset == 0)
            {
                soundBank.PlayCue("organic_nav_10");
                gamestate.level = 0;
                gamestate.dificulty = 4;
                NewLevel();
                gamestate.state = 1;
            }
            if (menuoffset == 1)
            {
                soundBank.PlayCue("organic_nav_10");
                helpActive = true;
                helpPage = 0;
                reset = false;
            }
            if (menuoffset == 2)
            {
                if (Guide.IsTrialMode)
                {
                    messageBeforeQuit("Thanks for trying Antibody. If you liked playing please consider buying the game for many more levels!\n\n Thanks again.\n\nt.a.c.s");
                }
                else
                {
                    this.Exit();
                }
            }
        }
        /// <summary>
        /// Acts on the pause-menu focus. Continue returns to play. Help returns to state 1 with the
        /// help pages over it, and play stays frozen because updateP and actionGame defer to help.
        /// Quit goes to the main menu with the focus reset to Play, and nothing is restarted until
        /// Play is chosen there.
        /// </summary>
        private void doMenuActionInGame()
        {
            avatarClap();
            if (menuoffset == 0)
            {
                soundBank.PlayCue("organic_nav_10");

                gamestate.state = 1;

            }
            if (menuoffset == 1)
            {
                soundBank.PlayCue("organic_nav_10");

                gamestate.state = 1;
                helpActive = true;
                helpPage = 0;
                reset = false;
            }
            if (menuoffset == 2)
            {
                menuoffset = 0;
                soundBank.PlayCue("organic_nav_10");

                gamestate.state = 0;
            }
        }

    }
}
