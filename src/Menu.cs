/*
 * Runs the game's front end whenever Game1.machinestate is Menu: on screen 0 the player steers the
 * ship into one of three stars to pick a mode, and random particle explosions play behind the
 * logo. Screens 1 to 4 are pages cycled with left and right, and screen 1 is an options list whose
 * rows are chosen with up and down and changed with A. Update handles the animation and the
 * options input, and modeset handles star collisions, page changes and the B button. The two share
 * state, chose, the millisecond timer and the various released flags, which let a held button act
 * only once. Initialize builds the player and stars before base.Initialize runs LoadContent, which
 * loads the textures and effect that addexplosion and Draw need.
 */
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
    public class Menu : Microsoft.Xna.Framework.DrawableGameComponent
    {

        /// <summary>
        /// The four options rows in top-to-bottom order; the up/down code steps with chose - 1 and
        /// chose + 1 and wraps at mus and vol2, so the member order sets the navigation order.
        /// </summary>
        enum qualemusica
        {
            mus,
            eff,
            vol,
            vol2
        }
        public Player player ;
        private Star star1;
        private Star star2;
        private Star star3;
        private SpriteFont multfont;
        private Game game;
        private ModelManager modelmanager ;
        /// <summary>
        /// 0 is the star screen, 1 the options list, and 2 to 4 the controlspage, pag2 and pag3
        /// images; modeset cycles 1 to 4 and returns to 0 on B.
        /// </summary>
        public int state ;
        private SpriteBatch spriteBatch;
        private Texture2D logo;
        private Color colorselection;
        /// <summary>
        /// The highlighted options row; it starts at mus because that member is the enum's default
        /// value.
        /// </summary>
        private qualemusica chose;
        /// <summary>
        /// Milliseconds added in every menu Update and zeroed on each page change; modeset only
        /// changes page once this passes 400, which limits how fast a held stick can flip pages.
        /// </summary>
        private int timetastopigiato;
        /// <summary>
        /// Cleared when the D-pad right or left press flips a page, and set again once that
        /// direction is seen released, so a held D-pad flips only one page.
        /// </summary>
        bool dreleasedr = true;
        bool dreleasedl = true;
        /// <summary>
        /// Index 0 is the music on/off flag handed to Game1.musichandle, and index 1 is the sounds
        /// flag; both start true.
        /// </summary>
        public List<bool> musica = new List<bool>();
        /// <summary>
        /// Edge flag for the A button on the options page: a press changes a setting only while
        /// this is true, and it is set again once A is seen released.
        /// </summary>
        private bool musicareleased = true;
        /// <summary>
        /// Cleared after every row move and set again only while the left stick's Y is strictly
        /// between -0.5 and 0.5, so a pushed stick moves one row per push.
        /// </summary>
        private bool bottonereleades = true;
        private Color soundscolor = Color.White;
        private Color musiccolor = Color.BlueViolet;
        private Color musicvolumecolor = Color.White;
        private Color soundsvolumecolor = Color.White;
        private bool upreleased = true;
        private bool downreleased = true;
        /// <summary>
        /// Music volume in percent, stepped in tens from 10 to 100 and divided by 100 before it
        /// reaches the "Music" audio category.
        /// </summary>
        private float volume = 100;
        /// <summary>
        /// Sounds volume passed straight to the "Default" audio category; the A button steps it by
        /// 0.1 and sets it back to 0 once it has reached 0.9.
        /// </summary>
        public float volume2 = .9f;
        public Effect explosionEffect;
        public Texture2D explosionTexture;
        public bool firstime = true;
        public ParticleExplosionSettings particleExplosionSettings = new ParticleExplosionSettings();
        public ParticleSettings particleSettings = new ParticleSettings();
        /// <summary>
        /// Counts Update calls on screen 0, not time: a new explosion is added when it passes 50,
        /// so one appears every 51 frames.
        /// </summary>
        private int explosiontime;
        public Random rnd = new Random();
        /// <summary>
        /// Tracks whether this menu has put a bloom component into the game's Components; accbloom
        /// only adds one while this is false, and it starts false.
        /// </summary>
        private bool bloomon;
        private Texture2D pagecontrols;
        private Texture2D pag2;
        private Texture2D pag3;
        private List<ParticleExplosion> explosions = new List<ParticleExplosion>();
        private Texture2D exit;
        private Texture2D pagoptions;
        /// <summary>
        /// Milliseconds the trial-mode notice has been up; Update clears it and trialproved
        /// together once it reaches 1000, which hides the notice in Draw.
        /// </summary>
        private int trialmessage;
        private bool trialproved;
        /// <summary>
        /// Keeps the game and model manager; all content is loaded later in Initialize and
        /// LoadContent, once the graphics device exists.
        /// </summary>
        public Menu(Game game1, ModelManager modelmanager1,BloomComponent bloomcomponent1)
            : base(game1)
        {
            game = game1;
            modelmanager = modelmanager1;           
        }

        public override void Initialize()
        {

            this.multfont = game.Content.Load<SpriteFont>("multfont");
            // The ship and stars need the model manager and loaded models, so they are built here
            // rather than in the constructor.
            player = new Player(modelmanager,this.Game.Content.Load<Model>("Models\\ship")); //modello del player

            // The stars sit at x -12, 12 and 0, under the labels "Rush Mode", "Info & Options" and
            // "Endless Mode" that Draw places at x 332, 845 and 575.
            star1 = new Star(game, modelmanager, 0, this.Game.Content.Load<Model>("Models/star"), new Vector3(-12.0f, -6.0f, 0f));
            star2 = new Star(game, modelmanager, 0, this.Game.Content.Load<Model>("Models/star2"), new Vector3(12.0f, -6.0f, 0f));
            star3 = new Star(game, modelmanager, 0, this.Game.Content.Load<Model>("Models/star3"), new Vector3(0, -6.0f, 0f));
            // The cast needs this.Game to be a Game1, because the sprite batch is built on Game1's
            // graphicsDevice field.
            spriteBatch = new SpriteBatch(((Game1)this.Game).graphicsDevice);
            // Two entries are added before indexing, because setting musica[0] or musica[1] on an
            // empty list would throw.
            this.musica.Add(false);
            this.musica.Add(false);
            this.musica[0] = true;
            this.musica[1] = true;
            base.Initialize();
        }

        /// <summary>
        /// The technique and texture are set once here and every explosion is drawn with this one
        /// effect later; addexplosion also reads explosionTexture's size, so it must not run before
        /// this method.
        /// </summary>
        protected override void LoadContent()
        {
            explosionTexture = Game.Content.Load<Texture2D>("Models\\particle");
            explosionEffect = Game.Content.Load<Effect>("Effects\\Particle");

            // Set the values of parameters of explosion effect
            explosionEffect.CurrentTechnique = explosionEffect.Techniques["Technique1"];
            explosionEffect.Parameters["theTexture"].SetValue(explosionTexture);

            logo = Game.Content.Load<Texture2D>("Models/logo4");
            // Draw centres pagoptions, pag2 and pag3 with this texture's width and height, so
            // those pages are placed as if they shared its size.
            pagecontrols = Game.Content.Load<Texture2D>("Models\\controlspage");
            pag2 = Game.Content.Load<Texture2D>("Models\\pag2def");
            pag3 = Game.Content.Load<Texture2D>("Models\\pag3");
            exit = Game.Content.Load<Texture2D>("Models\\exit");
            pagoptions = Game.Content.Load<Texture2D>("Models\\pagoptions");
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
        /// <summary>
        /// All menu logic is skipped unless Game1 is in its Menu state, but base.Update still runs
        /// every frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (((Game1)this.Game).machinestate == Game1.TheGamestate.Menu)
            {
                if (this.state == 0) //iniziale
                {
                    explosiontime += 1;
                    if (explosiontime > 50)
                    {
                        explosiontime = 0;
                        addexplosion(new Vector3(rnd.Next(-16, 16), rnd.Next(-10, 10), 0f));       
                    }
                    // Stepping i back after RemoveAt keeps the explosion that slides into slot i
                    // from being skipped this frame.
                    for (int i = 0; i < explosions.Count; i++)
                    {
                        explosions[i].Update(gameTime);

                        if (explosions[i].IsDead)
                        {
                            explosions.RemoveAt(i);
                            i--;
                        }
                    }
                    // The ship only moves once firstrun is false, while the start prompt is no
                    // longer drawn, and while uscita is false.
                    if (((Game1)this.Game).firstrun == false && ((Game1)Game).uscita == false)
                    {
                        this.player.Movement();
                    }
                    this.star1.Update();
                    this.star2.Update();
                    this.star3.Update();
                    // While the notice is up the elapsed milliseconds build up; for example at 16
                    // ms a frame it clears after about 63 frames, when the count reaches 1000.
                    if (trialproved && trialmessage < 1000)
                    {
                        trialmessage += gameTime.ElapsedGameTime.Milliseconds;
                    }
                    else
                    {
                        trialmessage = 0;
                        trialproved = false;
                    }
                }
                // This runs on every menu screen, so by the time a page change is requested the
                // timer holds the time since modeset last zeroed it.
                this.timetastopigiato += gameTime.ElapsedGameTime.Milliseconds;
                // The music volume is pushed to the audio engine every frame this row is selected,
                // and A flips musica[0] and passes the new value to Game1.musichandle.
                if (this.state == 1 && chose == qualemusica.mus)
                {
                    AudioCategory refresh = ((Game1)game).audioengine.GetCategory("Music");
                    refresh.SetVolume((volume/ 100f));
                    GamePadState gamePadState = GamePad.GetState(((Game1)game).controllingPlayer);
                    GamePadButtons gamePadButtons = gamePadState.Buttons;
                    if (gamePadButtons.A == ButtonState.Pressed && musicareleased == true)
                    {
                        if (musica[0] == true)
                        {
                            musica[0] = false;
                            ((Game1)game).musichandle(musica[0]);
                        }
                        else
                        {
                            musica[0] = true;
                            ((Game1)game).musichandle(musica[0]);
                            
                        }
                        this.musicareleased = false;
                    }
                }

                // This row only flips the stored flag; no audio call is made here.
                if (this.state == 1 && chose == qualemusica.eff)
                {

                    GamePadState gamePadState = GamePad.GetState(((Game1)game).controllingPlayer);
                    GamePadButtons gamePadButtons = gamePadState.Buttons;
                    if (gamePadButtons.A == ButtonState.Pressed && musicareleased == true)
                    {
                        if (musica[1] == true)
                        {
                            musica[1] = false;
                           
                        }
                        else
                        {
                            musica[1] = true;
                          
                        }
                        this.musicareleased = false;
                    }
                }
                // Each A press adds 10 up to 100 and then wraps to 10, for example 90 gives 100
                // and 100 gives 10, and the new value is applied at once.
                if (this.state == 1 && chose == qualemusica.vol)
                {

                    GamePadState gamePadState = GamePad.GetState(((Game1)game).controllingPlayer);
                    GamePadButtons gamePadButtons = gamePadState.Buttons;
                    if (gamePadButtons.A == ButtonState.Pressed && musicareleased == true)
                    {
                        if (volume < 100)
                        { volume+= 10; }
                        else
                            { volume =10;  }
                        this.musicareleased = false;
                        if (chose == qualemusica.vol)
                        {
                            AudioCategory refresh = ((Game1)game).audioengine.GetCategory("Music");
                            refresh.SetVolume((volume / 100f));
                        }
                    }
                }
                // Each A press adds 0.1 until volume2 reaches 0.9, then goes back to 0, and the
                // raw value is sent to the "Default" category.
                if (this.state == 1 && chose == qualemusica.vol2)
                {

                    GamePadState gamePadState = GamePad.GetState(((Game1)game).controllingPlayer);
                    GamePadButtons gamePadButtons = gamePadState.Buttons;
                    if (gamePadButtons.A == ButtonState.Pressed && musicareleased == true)
                    {
                        if (volume2 < .9f)
                        { volume2 += .1f; }
                        else
                        { volume2 = 0; }
                        this.musicareleased = false;
                        ((Game1)game).audioengine.GetCategory("Default").SetVolume(volume2);
                    }
                }

                // && binds tighter than ||, so either the D-pad up press with upreleased, or the
                // stick pushed above 0.5, moves the row, and both also need bottonereleades.
                GamePadState gamePadState1 = GamePad.GetState(((Game1)game).controllingPlayer);//muove la freccetta
                if (gamePadState1.DPad.Up == ButtonState.Pressed && state == 1 && upreleased == true || GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.Y > 0.5f && state == 1)
                {
                    if (bottonereleades == true)
                    {
                       
                        if (chose == qualemusica.mus)
                        {
                            chose = qualemusica.vol2;
                        }
                        else
                        {
                            chose = chose - 1;
                        }

                        // All three flags are cleared so neither the stick nor the D-pad repeats
                        // the move; with the D-pad alone the stick rests at 0, so bottonereleades
                        // comes back at the end of this Update and upreleased alone blocks the
                        // repeat.
                        this.bottonereleades = false;
                        this.upreleased = false;
                        this.downreleased = false;
                    }
                }

                GamePadState gamePadState2 = GamePad.GetState(((Game1)game).controllingPlayer);
                // Mirrors the up handler: the row moves down one step, and vol2 wraps to mus.
                if (gamePadState2.DPad.Down == ButtonState.Pressed && state == 1 && downreleased == true || GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.Y < -0.5f && state == 1)
                {
                    if (bottonereleades == true)
                    {
                        
                        if (chose == qualemusica.vol2)
                        {
                            chose = qualemusica.mus;
                        }
                        else
                        {
                            chose = chose + 1;
                        }

                        this.bottonereleades = false;
                        this.upreleased = false;
                        this.downreleased = false;
                    }
                }
               

                

               
               
                // Exactly one of the four row colours is BlueViolet, marking the selected row.
                // The other rows stay white.
                if (chose == qualemusica.mus)
                {
                    this.musiccolor = Color.BlueViolet;
                    this.soundscolor = Color.White;
                    this.musicvolumecolor = Color.White;
                    this.soundsvolumecolor = Color.White;
                }
                if (chose == qualemusica.eff)
                {
                    this.musiccolor = Color.White;
                    this.soundscolor = Color.BlueViolet;
                    this.musicvolumecolor = Color.White;
                    this.soundsvolumecolor = Color.White;
                }
                if (chose == qualemusica.vol)
                {
                    this.musiccolor = Color.White;
                    this.soundscolor = Color.White;
                    this.musicvolumecolor = Color.BlueViolet;
                    this.soundsvolumecolor = Color.White;
                }
                if (chose == qualemusica.vol2)
                {
                    this.musiccolor = Color.White;
                    this.soundscolor = Color.White;
                    this.musicvolumecolor = Color.White;
                    this.soundsvolumecolor = Color.BlueViolet;
                }


                // The release checks run after the handlers above, so a flag cleared this frame
                // can only be set again on a later frame that shows the release.
                if (GamePad.GetState(((Game1)game).controllingPlayer).DPad.Up == ButtonState.Released && state == 1)
                {
                    this.upreleased = true;
                }

                if (GamePad.GetState(((Game1)game).controllingPlayer).DPad.Down == ButtonState.Released && state == 1)
                {
                    this.downreleased = true;
                }
                // Both bounds are strict, so a stick sitting exactly at 0.5 or -0.5 keeps row
                // movement locked.
                if (GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.Y < 0.5f && state == 1)
                {
                    if (GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.Y > -0.5f && state == 1)
                    {
                        this.bottonereleades = true;
                    }
                }
                if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.A == ButtonState.Released && state == 1)
                {
                    this.musicareleased = true;
                }
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// Checks the stars and page controls once per call and returns true only when star1 or
        /// star3 is hit on screen 0; star3 returns true in trial mode as well, where it only raises
        /// the trial notice.
        /// </summary>
        public bool modeset()
        {
            if (((Game1)this.Game).machinestate == Game1.TheGamestate.Menu) //iniziale
            {
                if (this.state == 0) //iniziale
                {
                    // star1 clears the ship's death flag and hands over to Game1.setstateplus
                    // before returning.
                    if (star1.Collisiondetection(player) == true)
                    {
                        this.player.death = false;
                        ((Game1)this.Game).setstateplus();
                        return true;

                    }
                    // star2 opens the options with bloom removed and the timer zeroed; it does not
                    // return, so the page checks below run in the same call with state already 1,
                    // and the zeroed timer stops them from flipping at once.
                    if (star2.Collisiondetection(player) == true)
                    {
                        state = 1;
                        ((Game1)Game).Components.Remove(((Game1)Game).bloomcomponent);
                        bloomon = false;
                        timetastopigiato = 0;

                    }
                    if (star3.Collisiondetection(player) == true)
                    {
                        // Guide.IsTrialMode is the XNA gamer-services trial flag: a full game sets
                        // endlessmode and starts play, while a trial only shows the notice.
                        if (Guide.IsTrialMode == false)
                        {
                               ((Game1)Game).endlessmode = true;
                                this.player.death = false;
                                ((Game1)this.Game).setstateplus();
                        }
                        else
                            trialproved = true;
                        return true;
                    }
                }
                    
                // && binds tighter than ||: a stick push to 0.5 or more needs only a page other
                // than 0, while the D-pad also needs dreleasedr; both then wait on the 400 ms
                // timer, and page 4 wraps to 1.
                if (state != 0 && GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.X >= 0.5f || state != 0 && GamePad.GetState(((Game1)game).controllingPlayer).DPad.Right == ButtonState.Pressed && dreleasedr == true)
                {
                    if (this.timetastopigiato > 400)
                    {
                        if (this.state < 4)
                        {
                            this.state += 1;
                        }
                        else
                        {
                            state = 1;
                        }
                        this.dreleasedr = false;
                        this.timetastopigiato = 0;
                    }
                }
                // The left move mirrors the right one, with page 1 wrapping to 4.
                if (state != 0 && GamePad.GetState(((Game1)game).controllingPlayer).ThumbSticks.Left.X <= -0.5f || state != 0 && GamePad.GetState(((Game1)game).controllingPlayer).DPad.Left == ButtonState.Pressed && dreleasedl==true)
                {
                    if (this.timetastopigiato > 400)
                    {
                        if (this.state != 1)
                        {
                            this.state -= 1;
                        }
                        else
                        {
                            state = 4;
                        }
                        this.dreleasedl = false;
                        this.timetastopigiato = 0;
                    }
                }


                // These release checks run on every screen, including 0, so the flags are ready
                // when the pages open.
                if (GamePad.GetState(((Game1)game).controllingPlayer).DPad.Right == ButtonState.Released)
                {
                    this.dreleasedr = true;
                }
                if (GamePad.GetState(((Game1)game).controllingPlayer).DPad.Left == ButtonState.Released)
                {
                    this.dreleasedl = true;
                }
                // B on any page goes back to the star screen, puts the ship back at the centre and
                // restores bloom; B is not edge-checked because it does nothing on screen 0.
                if (state > 0)
                {
                    if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.B == ButtonState.Pressed)
                    {
                        state = 0;
                        resetmenu();
                        accbloom();
                    }
                } 
            }
            return false;
        }
        /// <summary>
        /// Screen 0 draws its 2D overlay first, then the explosions and 3D models after
        /// spriteBatch.End; the other screens only draw a full-screen image or the options text.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (((Game1)this.Game).machinestate == Game1.TheGamestate.Menu) //iniziale
            {
                if (this.state == 0)
                {
                    this.spriteBatch.Begin();
                    // Centred for a 1280 by 720 layout and then shifted; a 400 by 200 logo, for
                    // example, lands at x 640 - 200 - 35 = 405 and y 360 - 100 - 153 = 107.
                    this.spriteBatch.Draw(logo, new Vector2(1280 / 2 - this.logo.Width / 2 - 35, 720 / 2 - this.logo.Height / 2 - 100 - 53), Color.White);
                   
                    if (((Game1)this.Game).firstrun == true)
                    {
                        this.spriteBatch.DrawString(this.multfont, "Press Start to Play", new Vector2(500f, 400f), Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 1f);
                    }
                    this.spriteBatch.DrawString(this.multfont, "Rush Mode", new Vector2(332f, 540f), Color.White);
                    this.spriteBatch.DrawString(this.multfont, "Endless Mode", new Vector2(575f, 540f), Color.White);
                    this.spriteBatch.DrawString(this.multfont, "Info & Options", new Vector2(845f, 540f), Color.White);
                    if (trialproved && !((Game1)Game).uscita)
                    {
                        this.spriteBatch.DrawString(this.multfont, "Not available in Trial Mode", new Vector2(505,380f), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    }
                    if (!((Game1)Game).uscita)
                    {
                        this.spriteBatch.Draw(this.exit, new Vector2(525f, 640f), new Rectangle(0, 0, this.pagecontrols.Width, this.pagecontrols.Height), Color.White, 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 1f);
                    }
                    this.spriteBatch.End();
                    foreach (ParticleExplosion pEx in explosions)
                        pEx.Draw(explosionEffect, ((Game1)Game).camera1);
                    this.player.Draw(((Game1)this.Game).camera1);
                    this.star1.Draw(((Game1)this.Game).camera1);
                    this.star2.Draw(((Game1)this.Game).camera1);
                    this.star3.Draw(((Game1)this.Game).camera1);

                }
                // Rows sit at y 300, 350, 400 and 450, and the highlight comes only from the four
                // colours Update sets from chose.
                if (this.state == 1)
                {
                    this.spriteBatch.Begin();
                    this.spriteBatch.Draw(this.pagoptions, new Vector2(1280 / 2 - this.pagecontrols.Width / 2, 720 / 2 - this.pagecontrols.Height / 2), Color.White);
                    if (chose == qualemusica.mus)
                    {
                        this.spriteBatch.DrawString(this.multfont, "MUSIC: " + this.musica[0], new Vector2(510f, 300f), this.musiccolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS: " + this.musica[1], new Vector2(510f, 350f), this.soundscolor);
                        this.spriteBatch.DrawString(this.multfont, "MUSIC VOLUME: " + this.volume,new Vector2(510f, 400f), this.musicvolumecolor);
                        // Adding 0.1 before scaling moves volume2's 0 to 0.9 range onto a 10 to
                        // 100 scale before it is cut to an int.
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS VOLUME: " + (int)((volume2 + 0.1f) * 100), new Vector2(510f, 450f), this.soundsvolumecolor); //GESTITE LE VARIE OPZIONI


                    }
                    if (chose == qualemusica.eff)
                    {
                        this.spriteBatch.DrawString(this.multfont, "MUSIC: " + this.musica[0], new Vector2(510f, 300f), this.musiccolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS: " + this.musica[1] , new Vector2(510f, 350f), this.soundscolor);
                        this.spriteBatch.DrawString(this.multfont, "MUSIC VOLUME: " + this.volume, new Vector2(510f, 400f), this.musicvolumecolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS VOLUME: " + (int)((volume2 + 0.1f) * 100), new Vector2(510f, 450f), this.soundsvolumecolor); //GESTITE LE VARIE OPZIONI
                    }

                    if (chose == qualemusica.vol)
                    {
                        this.spriteBatch.DrawString(this.multfont, "MUSIC: " + this.musica[0], new Vector2(510f, 300f), this.musiccolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS: " + this.musica[1], new Vector2(510f, 350f), this.soundscolor);
                        this.spriteBatch.DrawString(this.multfont, "MUSIC VOLUME: " + this.volume, new Vector2(510f, 400f), this.musicvolumecolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS VOLUME: " + (int)((volume2 + 0.1f) * 100), new Vector2(510f, 450f), this.soundsvolumecolor); //GESTITE LE VARIE OPZIONI
                    }
                    if (chose == qualemusica.vol2)
                    {
                        this.spriteBatch.DrawString(this.multfont, "MUSIC: " + this.musica[0], new Vector2(510f, 300f), this.musiccolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS: " + this.musica[1], new Vector2(510f, 350f), this.soundscolor);
                        this.spriteBatch.DrawString(this.multfont, "MUSIC VOLUME: " + this.volume, new Vector2(510f, 400f), this.musicvolumecolor);
                        this.spriteBatch.DrawString(this.multfont, "SOUNDS VOLUME: " + (int)((volume2 + 0.1f) * 100), new Vector2(510f, 450f), this.soundsvolumecolor); //GESTITE LE VARIE OPZIONI
                    }

                   
                    
                    
                    this.spriteBatch.End();
                    
                }
                // Pages 2 to 4 are each one image centred with pagecontrols' size.
                if (this.state == 2)
                {
                    this.spriteBatch.Begin();
                    this.spriteBatch.Draw(this.pagecontrols, new Vector2(1280 / 2 - this.pagecontrols.Width / 2, 720 / 2 - this.pagecontrols.Height / 2), Color.White);
                    this.spriteBatch.End();
                }
                if (this.state == 3)
                {
                    this.spriteBatch.Begin();
                    this.spriteBatch.Draw(this.pag2, new Vector2(1280 / 2 - this.pagecontrols.Width / 2, 720 / 2 - this.pagecontrols.Height / 2), Color.White);
                    this.spriteBatch.End();
                }
                if (this.state == 4)
                {
                    this.spriteBatch.Begin();
                    this.spriteBatch.Draw(this.pag3, new Vector2(1280 / 2 - this.pagecontrols.Width / 2, 720 / 2 - this.pagecontrols.Height / 2), Color.White);
                    this.spriteBatch.End();
                }
            }
            // SpriteBatch leaves depth testing turned off, so the default depth-stencil state is
            // restored for whatever draws 3D geometry after this component.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            base.Draw(gameTime);
        }
       /// <summary>
       /// Puts the ship at the origin with a fresh world matrix scaled to 0.3, so it re-enters
       /// screen 0 centred and at its normal size.
       /// </summary>
       public void resetmenu()
        {
            this.player.position = new Vector3(0.0f, 0.0f, 0.0f);
            this.player.world = Matrix.Identity;
            this.player.world *= Matrix.CreateScale(0.3f);
        }
        /// <summary>
        /// Each explosion draws its life, round time, particles per round and total particles with
        /// Random.Next(min, max), whose upper bound is exclusive; with the defaults, life is 500 to
        /// 999 and the total is 400 to 499 particles.
        /// </summary>
        public void addexplosion(Vector3 pos)
        {
            explosions.Add(new ParticleExplosion(game.GraphicsDevice,
                pos,
                rnd.Next(particleExplosionSettings.minLife, particleExplosionSettings.maxLife),
                rnd.Next(particleExplosionSettings.minRoundTime, particleExplosionSettings.maxRoundTime),
                rnd.Next(particleExplosionSettings.minParticlesPerRound, particleExplosionSettings.maxParticlesPerRound),
                rnd.Next(particleExplosionSettings.minParticles, particleExplosionSettings.maxParticles),
                new Vector2(explosionTexture.Width, explosionTexture.Height),
                particleSettings));
        }
        /// <summary>
        /// Builds a new BloomComponent and stores it in Game1.bloomcomponent, so the Remove call in
        /// modeset later targets this instance; the bloomon check keeps repeated calls from adding
        /// a second one.
        /// </summary>
        public void accbloom()
        {
            if (bloomon == false)
            {
            ((Game1)game).bloomcomponent = new BloomComponent((Game1)game);
            ((Game1)Game).Components.Add(((Game1)game).bloomcomponent);
                bloomon = true;
            }
        }
    }
}
