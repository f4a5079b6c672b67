using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceShooter3D
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// This is the main starting class for all the game. Here it is defined a GraphicsDeviceManager for rendering
        /// </summary>
        GraphicsDeviceManager graphics;

        /// <summary>
        /// Defines the sprite for drawing all the menu's features
        /// </summary>
        public SpriteBatch spriteBatch;

        /// <summary>
        /// Defines the camera 
        /// </summary>
        public camera camera1;

        /// <summary>
        /// Define the ModelManager, thats i the class that takes care of all the models in the game
        /// </summary>
        public ModelManager modelmanager;

        /// <summary>
        /// The process needed to obtain the bloom effect in the game
        /// </summary>
        public BloomComponent bloomcomponent;

        /// <summary>
        /// The way in which graphics are handled
        /// </summary>
        public GraphicsDevice graphicsDevice;
        /// <summary>
        /// The class which handles the menu
        /// </summary>
        public Menu menu;

        /// <summary>
        /// Defines the world matrix 
        /// </summary>
        Matrix world = Matrix.Identity;

        /// <summary>
        /// The background of the game
        /// </summary>
        Model background;

        /// <summary>
        /// The font used for the score
        /// </summary>
        SpriteFont scorefont;

        /// <summary>
        /// The font used to disply the position and the activation of cheats
        /// </summary>
        SpriteFont posfont;

        /// <summary>
        /// The fot used to display various messages and informations 
        /// </summary>
        SpriteFont multfont;

        /// <summary>
        /// The textures of the game
        /// </summary>
        Texture2D spaceback, barstart, bar, barend, bombback, bomb, exit, deadmsg, endimage, exitmex, gradient, purchase;
        

        /// <summary>
        /// Variables uses for handling the sound
        /// </summary>
        bool musicstopped;

        /// <summary>
        /// The machine state defines whether thegame ia in active mode or unactive
        /// </summary>
        public int machinestate;

        /// <summary>
        /// The values of machinestate
        /// </summary>
        public static class TheGamestate
        {
            public const int Menu = 0;
        }

        /// <summary>
        /// The endless mode is used during the game to handle the endless mode modality
        /// </summary>
        public bool endlessmode;

        /// <summary>
        /// Defines the controller in use
        /// </summary>
        public PlayerIndex controllingPlayer;  

        /// <summary>
        /// The effect used in particles
        /// </summary>      
        Effect effect1;

        /// <summary>
        /// The audioengine used in the game
        /// </summary>
        public AudioEngine audioengine;

        /// <summary>
        /// Defines the wavebank of the game
        /// </summary>
        WaveBank wavebank;

        /// <summary>
        /// Defines the soundbank in use
        /// </summary>
        SoundBank soundbank;

        /// <summary>
        /// Defines the trackcue in use
        /// </summary>
        Cue trackcue;

        /// <summary>
        /// Defines the menucue in use
        /// </summary>
        Cue menucue;

        /// <summary>
        /// Defines whether it is the first run or not
        /// </summary>
        public bool firstrun = true;

        /// <summary>
        /// This is used when a controller is disconnected during the game, telling the model manager to pause
        /// </summary>
        public bool disconcontroller;

        /// <summary>
        /// This is used during the endless mode if you reach the top
        /// </summary>
        public bool ending;

        /// <summary>
        /// This is used to check if the xbox guide is opened
        /// </summary>
        public bool xreleased = true;

        /// <summary>
        /// This is used when you want to exit the game
        /// </summary>
        public bool uscita;
        /// <summary>
        /// The back buffer is fixed at 1280x720, and the HUD positions and full-screen overlays in
        /// Draw are hard-coded for that size.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            graphicsDevice = this.GraphicsDevice;
            camera1 = new camera(this, new Vector3(0, 0, 40), Vector3.Zero, Vector3.Up);
            Components.Add(camera1);

            // Create the bloom effect renderer.
            bloomcomponent = new BloomComponent(this);

            // ModelManager and Menu are each given this BloomComponent instance when they are
            // built.
            modelmanager = new ModelManager(this, bloomcomponent);
            menu = new Menu(this, modelmanager, bloomcomponent);
            Components.Add(modelmanager);
            Components.Add(menu);
            Components.Add(bloomcomponent);

            // Guide and Gamer.SignedInGamers, which Update uses, need GamerServicesComponent to be
            // registered.
            Components.Add(new GamerServicesComponent(this));

            // 0 is the menu. Any other value means a game is running, and Update and Draw test it
            // that way.
            machinestate = TheGamestate.Menu;

            //world matrix 
            world *= Matrix.CreateScale(50.0f);
            // Scale comes before translation, so the offset stays at -20. In the reverse order the
            // offset would be scaled too, to -1000.
            world *= Matrix.CreateTranslation(0, 0, -20);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(this.GraphicsDevice);
            background = Content.Load<Model>("Models/sfondoshooter");
            scorefont = Content.Load<SpriteFont>("arial");
            posfont = Content.Load<SpriteFont>("fontpos");
            multfont = Content.Load<SpriteFont>("multfont");
            spaceback = Content.Load<Texture2D>("Models/spaceback");
            bar = Content.Load<Texture2D>("Models/bar");
            barstart = Content.Load<Texture2D>("Models/barstart");
            barend = Content.Load<Texture2D>("Models/barend");
            bombback = Content.Load<Texture2D>("Models/sfondobomba1");
            bomb = Content.Load<Texture2D>("Models/bomb");
            effect1 = Content.Load<Effect>("Effects/Red");
            exit = Content.Load<Texture2D>("Models\\exit");
            deadmsg = Content.Load<Texture2D>("Models\\death");
            endimage = Content.Load<Texture2D>("Models\\ending");
            exitmex = Content.Load<Texture2D>("Models\\uscita");
            gradient = Content.Load<Texture2D>("Models\\gradient");
            purchase = Content.Load<Texture2D>("Models\\purchase");
            //Load Audio
            audioengine = new AudioEngine("Content\\Audio\\boringaudio.xgs");
            wavebank = new WaveBank(audioengine, "Content\\Audio\\Wave Bank.xwb");
            soundbank = new SoundBank(audioengine, "Content\\Audio\\Sound Bank.xsb");
            

            // Only the menu cue starts here. The game track waits until setstateplus plays it.
            trackcue = soundbank.GetCue("Boringtitle");
            menucue = soundbank.GetCue("menu");
            menucue.Play();


        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //Controls if you want to exit the game
            for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
            {
                // All four pads are polled, so any pad can open the exit prompt, but only from the
                // main menu screen (machinestate 0, menu.state 0). While the prompt is up, A on
                // any pad exits and B cancels.
                if (GamePad.GetState(p).Buttons.Back == ButtonState.Pressed && machinestate == TheGamestate.Menu && modelmanager.buttonexitreleased && menu.state == 0)
                    uscita = true;

                if (GamePad.GetState(p).Buttons.A == ButtonState.Pressed && uscita)
                {
                    Exit();
                }
                if (GamePad.GetState(p).Buttons.B == ButtonState.Pressed && uscita)
                {
                    uscita = false;
                }
            }

            //Controls the Guide in the XBOX360
            if (Guide.IsVisible)
            {
                // This only sets pause. While in the menu, Draw clears it again every frame.
                modelmanager.pause = true;
            }

            //Update The sound engine
            audioengine.Update();

            // Get the new keyboard and gamepad state.
            if (firstrun)
            {
                // Pad One is assumed until some pad presses Start. Pads are scanned from One to
                // Four, so if several press Start on the same frame, the lowest index becomes
                // controllingPlayer.
                controllingPlayer = PlayerIndex.One;
                for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                {
                    if (GamePad.GetState(p).Buttons.Start == ButtonState.Pressed)
                    {
                        controllingPlayer = p;
                        firstrun = false;
                        break;
                    }
                }
            }

            //Checks whether the controller is still connected 
            GamePadState checkcontroller = GamePad.GetState(controllingPlayer);
            // Losing the controlling pad pauses the game and brings up the reconnect message.
            if (checkcontroller.IsConnected == false)
            {
                modelmanager.pause = true;
                disconcontroller = true;
            }
            if (disconcontroller)
            {
                checkcontroller = GamePad.GetState(controllingPlayer);
                // Reconnecting clears only the message flag. Pause stays set until something else
                // clears it.
                if (checkcontroller.IsConnected)
                    disconcontroller = false;
            }
            //Controls if you want to try to buy the game
            if (machinestate == TheGamestate.Menu && Guide.IsTrialMode)
            {
                var okbutton = GamePad.GetState(controllingPlayer).Buttons;
                // xreleased makes one X press open the Guide only once, and it is re-armed below
                // when X is up. firstrun being false means a controlling pad has been chosen.
                if (okbutton.X == ButtonState.Pressed && xreleased && firstrun == false)
                {
                    if (Gamer.SignedInGamers[controllingPlayer] == null ||
                        Gamer.SignedInGamers[controllingPlayer].IsSignedInToLive == false)
                    {
                        // This asks for one sign-in pane with online profiles only. Sign-in
                        // finishes inside the Guide, so the marketplace check below normally fails
                        // on this frame and a second X press is needed.
                        Guide.ShowSignIn(1, true);
                    }
                    if (Gamer.SignedInGamers[controllingPlayer] != null && Gamer.SignedInGamers[controllingPlayer].IsSignedInToLive)
                    {
                        Guide.ShowMarketplace(controllingPlayer);
                    }
                    xreleased = false;
                }
            }
            // This re-arms regardless of machinestate or trial mode.
            if (GamePad.GetState(controllingPlayer).Buttons.X == ButtonState.Released)
            {
                xreleased = true;
            }

            // While in the menu, sets the game mode and turns off the bomb and time warp effects
            if (machinestate == TheGamestate.Menu && firstrun == false)
            {
                // It runs on every menu frame, so the bomb and warp flags cannot carry over from
                // the previous game.
                menu.modeset();
                modelmanager.bombactived = false;
                modelmanager.timewarpactived = false;
            }

            //Controls dying and ending
            if (machinestate != TheGamestate.Menu && !modelmanager.pause && !endlessmode)
            {
                // These checks are skipped while paused or in endless mode. A negative countdown
                // ends the run. A then returns to the menu: setstateless runs first (music, state,
                // endless flag), then the menu and the game are reset.
                if (modelmanager.Time < new TimeSpan(0, 0, 0))
                {
                    ending = true;
                    modelmanager.models[0].death = true;
                    if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
                    {
                        setstateless();
                        menu.resetmenu();
                        resetgame();
                        ending = false;
                    }
                }
                // In trial mode the run ends as soon as the countdown drops below 3:00, and A
                // leaves the same way as above.
                if (modelmanager.Time < new TimeSpan(0, 3, 0) && Guide.IsTrialMode)
                {
                    ending = true;
                    modelmanager.models[0].death = true;
                    if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
                    {
                        setstateless();
                        menu.resetmenu();
                        resetgame();
                        ending = false;
                    }
                }
            }
            // manage the camera gain and updating
            //(camera gain is a flower effect to simulate inertia in the reaction of the camera
            //to the model of the player moving and therefore giving a feeling of depth and space)
            if (machinestate != TheGamestate.Menu)
            {
                // Each frame the camera rectangle is re-based at 150,150 and offset by five times
                // the player position, with Y inverted. Position (10, -4, 0) gives rectx 200 and
                // recty 170. The int cast truncates, so an X of 1.3 adds 6, not 6.5.
                int camconst = 5;
                Vector3 respos = modelmanager.models[0].position;
                camera1.rectx = 150;
                camera1.recty = 150;
                respos *= camconst;
                camera1.rectx = camera1.rectx + (int)(respos.X);
                camera1.recty = camera1.recty - (int)(respos.Y);
                camera1.Updatecam(modelmanager.models[0].position);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            GraphicsDevice.Clear(Color.Black);

            // SpriteBatch.Begin changes render states (depth off, alpha blending on) and does not
            // restore them, so they are set back below before the 3D models are drawn.
            spriteBatch.Begin();
            spriteBatch.Draw(spaceback, Vector2.Zero, Color.White);
            spriteBatch.End();

            graphicsDevice.DepthStencilState = DepthStencilState.Default;
            graphicsDevice.BlendState = BlendState.Opaque;
            graphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            //Draws all the components and the state

            if (machinestate != TheGamestate.Menu)
            {
                // Players are drawn only during a game. Enemies, shots, spiders, stars and
                // explosions are drawn in the menu as well.
                foreach (Player player in modelmanager.models)
                {
                    player.Draw(camera1);
                }

            }
            foreach (Enemy enemy in modelmanager.enemies)
            {

                enemy.Draw(camera1);
            }
            foreach (Laser shot in modelmanager.shots)
            {
                shot.Draw(camera1);
            }
            foreach (Spidernormal spider in modelmanager.spiders)
            {
                spider.Draw(camera1);
            }
            foreach (Star star in modelmanager.stars)
            {
                star.Draw(camera1);
            }
            foreach (ParticleExplosion explosion in modelmanager.explosions)
            {
                explosion.Draw(modelmanager.explosionEffect, camera1);
            }

            //Draws the bounding boxes
            modelmanager.topline.DrawLine(camera1);
            modelmanager.bottomline.DrawLine(camera1);
            modelmanager.rightline.DrawLine(camera1);
            modelmanager.leftline.DrawLine(camera1);

            spriteBatch.Begin();

            // Draw runs after Update, so a pause set while in the menu, for example by the Guide,
            // is cleared before the next frame.
            if (machinestate == TheGamestate.Menu)
                modelmanager.pause = false;

            if (Guide.IsTrialMode && menu.state == 0 && machinestate == TheGamestate.Menu)
            {
                // The texture is drawn at 3/5 of its size using integer math, so a texture 500
                // pixels wide becomes 300.
                spriteBatch.Draw(purchase, new Rectangle(900, 640, purchase.Width * 3 / 5, purchase.Height * 3 / 5), Color.White);
            }
            if (machinestate != TheGamestate.Menu)
            {
                if (modelmanager.timewarpactived)
                {
                    spriteBatch.Draw(modelmanager.timebackground, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                if (modelmanager.bombactived)
                {
                    spriteBatch.Draw(bombback, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                spriteBatch.DrawString(multfont, "Bombs ", new Vector2(1110, 35), Color.White);
                // One icon is drawn per bomb, 20 pixels apart from x=1050. Three bombs sit at
                // 1050, 1070 and 1090.
                for (int i = 0; i < modelmanager.models[0].bombs; i++)
                {
                    spriteBatch.Draw(bomb, new Vector2(1050 + 20 * i, 40), Color.White);

                }

                spriteBatch.Draw(barstart, new Vector2(470, 35), Color.White);
                // Each bar segment stands for 100 of warpstorage and is 7 pixels wide. With an
                // integer warpstorage of 2350, the loop draws 23 segments and barend lands at 477
                // + 161 = 638.
                for (int i = 0; i < (modelmanager.warpstorage / 100); i++)
                {
                    spriteBatch.Draw(bar, new Vector2(477 + 7 * i, 35), Color.White);
                }

                spriteBatch.Draw(barend, new Vector2(477 + 7 * (modelmanager.warpstorage / 100), 35), Color.White);
                // The score is drawn twice, one pixel apart on each axis, to make the text
                // thicker.
                for (int j = 0; j < 2; j++)
                {
                    spriteBatch.DrawString(scorefont, "Score: " + modelmanager.level1.score, new Vector2(50 + j, 30 - j), Color.White, 0, Vector2.Zero, 1.7f, SpriteEffects.None, 1);
                }
                if (endlessmode == false)
                    spriteBatch.DrawString(multfont, "Time " + modelmanager.Time.Minutes + ":" + modelmanager.Time.Seconds, new Vector2(600f, 75), Color.White);
                spriteBatch.DrawString(multfont, "Multiplier X" + modelmanager.level1.multiplier, new Vector2(880, 35), Color.White);
                // For the first 1500 of deathtime the death caption shows. After that, the score
                // and the death image replace it. When the countdown ending is active, the score
                // and the end image show instead.
                if (modelmanager.models[0].death && modelmanager.deathtime < 1500 && ending == false)
                {
                    spriteBatch.DrawString(multfont, "DEATH IS A LIE", new Vector2(570, 330), Color.White, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 1);
                }
                if ((modelmanager.models[0].death && modelmanager.deathtime > 1500) || ending)
                {
                    spriteBatch.DrawString(multfont, "Score: " + modelmanager.level1.score, new Vector2(560, 330), Color.White, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 1);

                }
                if (modelmanager.models[0].death && modelmanager.deathtime > 1500 && ending == false)
                {
                    spriteBatch.Draw(deadmsg, new Vector2(640 - deadmsg.Width / 2 + 15, 360 - deadmsg.Height / 2 - 100), Color.White);
                }
                if (ending == true)
                {
                    spriteBatch.Draw(endimage, new Vector2(640 - endimage.Width / 2 + 15, 360 - endimage.Height / 2 - 100), Color.White);
                }
                if (modelmanager.pause == true)
                {
                    spriteBatch.DrawString(multfont, "PAUSE", new Vector2(590, 330), Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);
                    spriteBatch.Draw(exit, new Vector2(525, 350), new Rectangle(0, 0, exit.Width, exit.Height), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                }
            }
            // This is hidden until a controlling pad is chosen, because before that
            // controllingPlayer is only the default.
            if (disconcontroller && firstrun == false)
            {
                spriteBatch.DrawString(multfont, "Connect your Gamepad", new Vector2(490, 400), Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);
            }
            // It is hidden while the exit prompt is up, since the prompt is drawn in the same
            // area.
            if (Guide.IsTrialMode && machinestate == TheGamestate.Menu && menu.state == 0 && uscita == false)
            {
                spriteBatch.DrawString(multfont, "Trial Mode", new Vector2(570, 600), Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);

            }
            if (Guide.IsTrialMode && ending == true)
            {
                spriteBatch.DrawString(multfont, "Buy The Game to Play More", new Vector2(500, 560), Color.White, 0, Vector2.Zero, 1.4f, SpriteEffects.None, 0);
            }
            if (uscita == true)
            {
                spriteBatch.Draw(exitmex, new Rectangle(530, 600, exitmex.Width * 2 / 3, exitmex.Height * 2 / 3), Color.White);
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Matches the machine state to 1
        /// </summary>
        public void setstateplus()
        {
            // This raises the state only from the menu. A value of 1 or more is left as it is.
            if (machinestate < 1)
                machinestate = 1;
            //all start state
            modelmanager.models[0].position = Vector3.Zero;
            // musica[0] controls all music switching, both here and in setstateless.
            if (menu.musica[0])
            {
                trackcue.Play();
                menucue.Pause();
            }
        }

        /// <summary>
        /// Matches the machine state to 0 and initializes the menu sounds
        /// </summary>
        public void setstateless()
        {
            if (machinestate > 0)
                machinestate = TheGamestate.Menu;
            trackcue.Pause();
            // A fresh cue is fetched so the next setstateplus can call Play. An XACT cue that has
            // already been played cannot be played again.
            trackcue = soundbank.GetCue("Boringtitle");
            if (menu.musica[0])
            {
                menucue.Resume();
            }
            // Endless mode lasts for one game, and returning to the menu always clears it.
            endlessmode = false;
        }

        /// <summary>
        ///  Defines how the music should be handled
        /// </summary>
        /// <param name="active"></param>
        public void musichandle(bool active)
        {
            // Only the menu track is affected. The game track is left untouched.
            if (active != true)
            {
                menucue.Pause();
            }
            else { menucue.Resume(); }

        }

        /// <summary>
        ///  This method is used to reset every parameter in the game so it starts all over again
        /// </summary>
        public void resetgame()
        {
            // Removing before adding keeps exactly one BloomComponent in Components.
            Components.Remove(bloomcomponent);
            bloomcomponent = new BloomComponent(this);
            Components.Add(bloomcomponent);
            modelmanager.reset();
            camera1 = new camera(this, new Vector3(0, 0, 40), Vector3.Zero, Vector3.Up);
        }
    }
}
