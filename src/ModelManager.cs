/*
 * Runs one round of a 3D arena shooter as an XNA drawable component. It owns the player, enemy,
 * laser, spider, star and explosion lists and advances them on each update. Update first reads the
 * controlling gamepad for pause, quit and restart. When not in the menu and not paused, it ticks
 * the countdown and spawn timers, moves and collides everything, and spawns enemies when
 * LevelInfo's checks pass. It also rewinds objects during a time warp using a history list of
 * per-update markers, fires random events and cycles a star pickup. LoadContent places the player
 * at models[0], which Update, Spawn and reset index directly, and reset returns the state to its
 * starting values for a new round.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;

namespace SpaceShooter3D
{
    public class ModelManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// models[0] is the player everywhere in this class, so the list must hold at least one
        /// entry before Update, Spawn or reset runs.
        /// </summary>
        public List<Player> models = new List<Player>();
        public List<Enemy> enemies = new List<Enemy>();
        public List<Laser> shots = new List<Laser>();
        public Game game;
        public BloomComponent bloomcomponent;
        public LevelInfo level1;
        /// <summary>
        /// Time-warp history, newest first. Every non-warp update inserts a marker at index 0; X
        /// greater than 0 marks an update where an event fired, and Y then holds that event's
        /// interval in milliseconds.
        /// </summary>
        public List<Vector2> events = new List<Vector2>();
        public bool starshot=false;
        public bool timewarpactived;
        public bool bombactived;
        /// <summary>
        /// Counts updates, not milliseconds, while a bomb is active.
        /// </summary>
        private int timebomb;
        private int warpstoragemax = 5000;
        /// <summary>
        /// Each warping update drains 50, so a full 5000 allows 100 updates of warp.
        /// </summary>
        public int warpstorage= 5000;
        public int warpgone=0;
        public int timesincelastevent;
        /// <summary>
        /// Milliseconds that timesincelastevent must exceed before a random event fires; the first
        /// wait is 20000 ms, and later waits are drawn at random.
        /// </summary>
        public int timenextevent=20000;
        private int timepreviousevent = 0;
        /// <summary>
        /// Millisecond counter for the star cycle: a star spawns once it passes 100000, after which
        /// it restarts from 0; starting at 10000 makes the first star appear after 90000 ms of
        /// counted time.
        /// </summary>
        public int timestar = 10000;
        public Texture2D timebackground;
        public Random rnd=new Random();
        public List<Spidernormal> spiders = new List<Spidernormal>();
        public List<ParticleExplosion> explosions = new List<ParticleExplosion>();
        public List<Star> stars = new List<Star>();
        /// <summary>
        /// Round countdown of five minutes; only its Minutes component is passed to LevelInfo.
        /// </summary>
        public TimeSpan Time = new TimeSpan(0, 0, 5, 0, 0);
        public Effect explosionEffect;
        public Texture2D explosionTexture;
        public ParticleExplosionSettings particleExplosionSettings = new ParticleExplosionSettings();
        public ParticleSettings particleSettings = new ParticleSettings();
        public LineBatch topline;
        public LineBatch bottomline;
        public LineBatch rightline;
        public LineBatch leftline;
        public int numenem4 = 0;
        public bool pause;
        private int elapsedpausetime;
        /// <summary>
        /// Edge latch for Start: a toggle needs this true, and it only becomes true again once
        /// Start is seen released, so holding the button toggles pause once.
        /// </summary>
        public bool pausereleased;
        /// <summary>
        /// Milliseconds since the player died; it returns to 0 whenever the player is alive.
        /// </summary>
        public int deathtime=0;
        public bool buttonexitreleased;
        private SoundEffect xplosion;
        private SoundEffectInstance soundInstance;

        private AudioEngine audioengine;
        private SoundBank soundbank;
        private WaveBank wavebank;
        private SoundEffect chitarra1;
        private SoundEffect piano1;
        private SoundEffect sinth1;
        private SoundEffect chitarra2;
        private SoundEffect piano2;
        private SoundEffect sinth2;
        /// <summary>
        /// Index into sounds, drawn from 0 to 5 for each laser hit.
        /// </summary>
        private int numsuono;
        private SoundEffectInstance soundInstance1;
        private SoundEffectInstance soundInstance2;
        private SoundEffectInstance soundInstance3;
        private SoundEffectInstance soundInstance4;
        private SoundEffectInstance soundInstance5;
        private SoundEffectInstance soundInstance6;
        private SoundEffect hat;
        private SoundEffectInstance hatInstance;
        /// <summary>
        /// The six music instances in load order; the hat instance is kept separately and is not in
        /// this list.
        /// </summary>
        private List<SoundEffectInstance> sounds = new List<SoundEffectInstance>();
        private Model spider1;
        private Model lasermodel;
        public Model ufotex;
        public Model cubenemy;
        public Model sphere;
        public Model spider2;

        /// <summary>
        /// Only stores references; all loading happens in Initialize and LoadContent.
        /// </summary>
        public ModelManager(Game game1,BloomComponent bloomcomponent1)
            : base(game1)
        {
            game = game1;
            bloomcomponent = bloomcomponent1;
        }
        public override void Initialize()
        {
            level1 = new LevelInfo(game);
            starshot = false;
            // The four segments form a rectangle at z = 1 with corners (±31, ±19), enclosing the
            // corner spawn points (±30, ±18) used by Spawn.
            topline = new LineBatch(game.GraphicsDevice, new Vector3(31f, 19f, 1f), new Vector3(-31f, 19f, 1f), Color.White);
            bottomline = new LineBatch(game.GraphicsDevice, new Vector3(31f, -19f, 1f), new Vector3(-31f, -19f, 1f), Color.White);
            rightline = new LineBatch(game.GraphicsDevice, new Vector3(31f, 19f, 1f), new Vector3(31f, -19f, 1f), Color.White);
            leftline = new LineBatch(game.GraphicsDevice, new Vector3(-31f, -19f, 1f), new Vector3(-31f, 19f, 1f), Color.White);

            // Replaces the bloom component passed to the constructor, so later code here refers to
            // this new instance.
            bloomcomponent = new BloomComponent(game);

            piano1 = game.Content.Load<SoundEffect>("audio\\audio1b");
            piano2 = game.Content.Load<SoundEffect>("audio\\audio2b");
            chitarra1 = game.Content.Load<SoundEffect>("audio\\audio3b");
            chitarra2 = game.Content.Load<SoundEffect>("audio\\audio4b");
            sinth1 = game.Content.Load<SoundEffect>("audio\\audio5b");
            sinth2 = game.Content.Load<SoundEffect>("audio\\audio6b");
            hat = game.Content.Load<SoundEffect>("Audio\\hatfin");
            // One instance per clip lets each clip be given a volume and played on its own.
            soundInstance1 = piano1.CreateInstance();
            soundInstance2 = piano2.CreateInstance();
            soundInstance3 = chitarra1.CreateInstance();
            soundInstance4 = chitarra2.CreateInstance();
            soundInstance5 = sinth1.CreateInstance();
            soundInstance6 = sinth2.CreateInstance();
            hatInstance = hat.CreateInstance();
            sounds.Add(soundInstance1);
            sounds.Add(soundInstance2);
            sounds.Add(soundInstance3);
            sounds.Add(soundInstance4);
            sounds.Add(soundInstance5);
            sounds.Add(soundInstance6);
            
            
            base.Initialize();
        }
        protected override void LoadContent()
        {
            // Added first so that the player becomes models[0].
            models.Add(new Player(this, Game.Content.Load<Model>("Models\\ship")));
            timebackground = Game.Content.Load<Texture2D>("Models/timebackground");
            explosionTexture = Game.Content.Load<Texture2D>("Models\\particle");
            explosionEffect = Game.Content.Load<Effect>("Effects\\Particle");

            // The technique and texture are set once on the shared effect.
            explosionEffect.CurrentTechnique = explosionEffect.Techniques["Technique1"];
            explosionEffect.Parameters["theTexture"].SetValue(explosionTexture);

            // These XACT files are opened by path from the working directory, not through the
            // content manager.
            audioengine = new AudioEngine("Content\\Audio\\boringaudio.xgs");
            wavebank = new WaveBank(audioengine, "Content\\Audio\\Wave Bank.xwb");
            soundbank = new SoundBank(audioengine, "Content\\Audio\\Sound Bank.xsb");
            xplosion = game.Content.Load<SoundEffect>("audio\\xplosionfin");
            spider1 = game.Content.Load<Model>("Models/spider1");
            lasermodel = Game.Content.Load<Model>("Models/laser");
            ufotex = game.Content.Load<Model>("Models\\ufotex");
            cubenemy = game.Content.Load<Model>("Models\\cubenemy");
            sphere = game.Content.Load<Model>("Models\\round");
            spider2 = game.Content.Load<Model>("Models\\spider2");

            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            // Both Start checks read the pad separately; the first clears pausereleased, so the
            // second cannot unpause in the same update. Trace: pause false, latch true, Start
            // pressed, so pause becomes true and the latch false, and the second check is skipped.
            // Pausing is refused while the game is in the menu.
            if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.Start == ButtonState.Pressed)
            {
                if ((pause == false)&&(pausereleased == true)&&(((Game1)base.Game).machinestate != Game1.TheGamestate.Menu))
                {
                    pause = true;
                    pausereleased = false;
                }
            }
            if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.Start == ButtonState.Pressed)
            {
                if ((pause == true) && (pausereleased == true))
                {
                    pause = false;
                    pausereleased = false;
                }
            }
            if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.Start == ButtonState.Released)
            {
                
                    pausereleased = true;
                    
            }
            // Back only acts while paused. It resets the game state, the menu and the round
            // through Game1.
            if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.Back == ButtonState.Pressed)
            {
                if ((pause == true) )
                {
                   buttonexitreleased = false ;
                   ((Game1)base.Game).setstateless();
                   ((Game1)base.Game).menu.resetmenu();
                   ((Game1)base.Game).resetgame();
                   
                }
            }
            if (GamePad.GetState(((Game1)game).controllingPlayer).Buttons.Back == ButtonState.Released)
            {
                if (buttonexitreleased==false)
                {
                    buttonexitreleased = true;

            
                }
            }
            // The death timer below runs even while paused or in the menu, because it sits outside
            // the state check.
            elapsedpausetime = elapsedpausetime + gameTime.ElapsedGameTime.Milliseconds;
            if (models[0].death == true)
            {
                deathtime = deathtime + gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {
                deathtime = 0;
            }
            
            
            // Restart with A is only possible after 1500 ms of death, so a button held at the
            // moment of death cannot skip the death instantly.
            if (deathtime > 1500)
            {
                if(GamePad.GetState(((Game1)game).controllingPlayer).Buttons.A == ButtonState.Pressed)
                {
                    
                    ((Game1)base.Game).setstateless();
                    ((Game1)base.Game).menu.resetmenu();
                    ((Game1)base.Game).resetgame();
                    deathtime = 0;
                }
           
            }
            // Everything below, including base.Update, is frozen while in the menu or paused.
            if ((((Game1)base.Game).machinestate != Game1.TheGamestate.Menu) && (pause == false))
            {
                //update
                if (!this.timewarpactived && !this.bombactived)
                {
                    Time = Time.Subtract(new TimeSpan(0, 0, 0, 0, gameTime.ElapsedGameTime.Milliseconds));
                }
                // Spawn timers keep running during warp and bomb; only the spawn checks below are
                // gated on the bomb.
                level1.timesincelastspawnenem1 = level1.timesincelastspawnenem1 + gameTime.ElapsedGameTime.Milliseconds;
                level1.timesincelastspawnenem2 = level1.timesincelastspawnenem2 + gameTime.ElapsedGameTime.Milliseconds;
                level1.timesincelastspawnenem3 = level1.timesincelastspawnenem3 + gameTime.ElapsedGameTime.Milliseconds;
                if ((this.models[0].death == false) && (this.bombactived == false) && (this.timewarpactived == false))
                {
                    this.timestar = this.timestar + gameTime.ElapsedGameTime.Milliseconds;
                }
                this.models[0].timesincelastshot = this.models[0].timesincelastshot + gameTime.ElapsedGameTime.Milliseconds;
                if (this.timewarpactived == false)
                {
                    this.timesincelastevent = this.timesincelastevent + gameTime.ElapsedGameTime.Milliseconds;
                }
                // Assigned, not accumulated: the player receives only this frame's milliseconds.
                this.models[0].elapsedplayerotation = gameTime.ElapsedGameTime.Milliseconds;
                // A bomb lasts 181 updates: 180 increments, then one update that clears the flag
                // and uses up one bomb. While it lasts, enemy and laser updates and all spawning
                // are skipped.
                if (this.bombactived == true)
                {
                    if (this.timebomb < 180)
                    {
                        this.timebomb = this.timebomb + 1;
                    }
                    else
                    {
                        this.timebomb = 0;
                        this.bombactived = false;
                        this.models[0].bombs--;

                    }
                }
                // Receives whole minutes left, for example 4 when 4:30 remains.
                level1.set(Time.Minutes);
                level1.setupx();
                // The player moves and collides before spiders, enemies and lasers in the same
                // update.
                for (int i = 0; i < this.models.Count; i++)
                {
                    this.models[i].Movement();
                    this.models[i].Collisiondetection(this.enemies);

                }
                //spiders
                for (int i = 0; i < this.spiders.Count; i++)
                {
                    if (this.spiders.Count != 0)
                    {
                        // A spider that reports a collision with the player list is removed
                        // instead of updated; i-- keeps the loop on the element that shifted into
                        // slot i.
                        if (spiders[i].Collisiondetection(models) == false)
                        {
                            this.spiders[i].Update(gameTime.ElapsedGameTime.Milliseconds);
                        }
                        else
                        {
                           this.spiders.RemoveAt(i);
                           i--;
                        }
                    }
                }
                //minimob and shot
                if (this.bombactived == false)
                {

                    for (int i = 0; i < this.enemies.Count; i++)
                    {

                        // An enemy moves only if it touches no other enemy and the player reports
                        // no collision with the enemy list; the player check repeats for each
                        // enemy.
                        if ((enemies[i].Collisiondetection(enemies) == false) && (models[0].Collisiondetection(enemies) == false))
                        {
                            enemies[i].Update();
                        }
                    }
                for (int i = 0; i < this.shots.Count; i++)
                {
                  
                    // A laser that leaves X ±160 or Y ±150 is dropped. A laser that hits is
                    // dropped and lowers LevelInfo's enemy count. In both cases, i-- keeps the
                    // loop on the shifted element.
                    if (this.shots[i].Collisiondetection(this.enemies) == false)
                    {
                        
                        this.shots[i].Update();
                        if (this.shots[i].shotpos.X > 160f || this.shots[i].shotpos.X < -160f || this.shots[i].shotpos.Y > 150f || this.shots[i].shotpos.Y < -150f)
                        {
                            
                            this.shots[i] = null;
                            this.shots.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        this.shots[i] =null;
                        this.shots.RemoveAt(i);
                        i--;
                        level1.numbenem--;
                        //sounds
                        numsuono=rnd.Next(0,6); 
                        if(((Game1)base.Game).menu.musica[1]==true)
                        {sounds[numsuono].Volume=((Game1)base.Game).menu.volume2;
                        sounds[numsuono].Play();
                        }
                        
                        }
                }
                }
                // Three independent checks can each spawn in the same update.
                if (bombactived == false)
                {
                    if (level1.Check() == true)
                    {
                        Spawn(1);
                    }
                }
                if (bombactived == false)
                {
                    if (level1.Check2() == true)
                    {
                        Spawn(2);
                    }
                }
                if (bombactived == false)
                {
                    if (level1.Check3() == true)
                    {
                        // Next(3, 5) yields 3 or 4, so a type-4 enemy and a spider are equally
                        // likely.
                        int a = rnd.Next(3, 5);
                        if (a == 4)
                        {
                            Spawn(4);
                        }
                        else
                        {

                            Spawnspider(0);
                        }
                    }
                }





                // While warping with storage left, the player, enemies and lasers each step back
                // through their time machines; spiders and stars are not passed to warp.
                if ((this.timewarpactived == true) && (this.warpstorage > 0))
                {
                    this.warpstorage = this.warpstorage - 50;
                    // When the storage reaches 0, or the warp is off, the else branch clears the
                    // flag, so an exhausted warp ends by itself.
                    this.models[0].timemachine.warp();
                    for (int i = 0; i < this.enemies.Count; i++)
                    {
                        this.enemies[i].timemachine.warp();
                    }
                    for (int i = 0; i < this.shots.Count; i++)
                    {
                        this.shots[i].timemachine.warp();
                    }
                    if (this.events.Count != 0)
                    {
                        // An entry with X greater than 0 marks an update where an event fired.
                        // Reaching it restores that event's interval into both the next-event time
                        // and the elapsed counter. Each warp update drops one entry.
                        if (this.events[0].X > 0f)
                        {
                            // Setting both values to the interval, then subtracting this frame,
                            // puts the counter just below the threshold. Once the warp ends and
                            // the counter climbs past it again, the event that fired at this point
                            // fires again.
                            this.timenextevent = (int)this.events[0].Y;
                            this.timesincelastevent = (int)this.events[0].Y;
                        }
                        this.events.Remove(this.events[0]);
                        this.timesincelastevent -= gameTime.ElapsedGameTime.Milliseconds;

                    }

                    // The countdown is wound back by the time elapsed, so warping gains time
                    // instead of only freezing it.
                    Time = Time + new TimeSpan(0, 0, 0, 0, gameTime.ElapsedGameTime.Milliseconds);
                }
                else
                {
                    this.timewarpactived = false;
                }
                // Event counting and firing are suspended during a warp, so markers are only
                // recorded in normal time.
                if ((this.timesincelastevent > this.timenextevent) && (this.timewarpactived == false))
                {
                    // Next(1, 3) picks event type 1 or 2.
                    Events event1 = new Events(this.rnd.Next(1, 3), this, this.timenextevent);
                    event1.event1();
                    this.timepreviousevent = this.timenextevent;
                    this.timesincelastevent = 0;
                    // The marker stores the interval that just elapsed, so a later warp can
                    // restore it.
                    this.events.Insert(0, new Vector2(3f, this.timenextevent));
                    // This uses the game's total running time rather than the round countdown.
                    // Under 4 minutes the next wait is 12000–14999 ms; after that it is
                    // 10000–11999 ms.
                    if (gameTime.TotalGameTime.TotalMinutes < 4)
                    {
                        this.timenextevent = this.rnd.Next(12000, 15000);
                    }
                    else
                    {
                        this.timenextevent = this.rnd.Next(10000, 12000);
                    }
                }
                else if (this.timewarpactived == false)
                {
                    // A (0,0) entry is pushed on every update without an event or a warp, so the
                    // front of events always holds the most recent update.
                    this.events.Insert(0, new Vector2(0, 0));
                }
                
                 // Finished explosions are removed in place; i-- keeps the loop on the shifted
                 // element.
                 for (int i = 0; i < explosions.Count; i++)
                {
                    explosions[i].Update(gameTime);
                    if (explosions[i].IsDead)
                    {
                        explosions.RemoveAt(i);
                        i--;
                    }
                }
                // The star is placed on the side opposite the player. Player X < 0 gives X in
                // 0..14, otherwise -15..-4; player Y < 0 gives Y in 0..12, otherwise -13..-4.
                if ((this.timestar > 100000))
                {

                    int a = 0;
                    int b = 0;
                    if (this.models[0].position.X < 0)
                    {
                        a = this.rnd.Next(0, 15);
                    }
                    else
                    {
                        a = this.rnd.Next(-15, -3);
                    }
                    if (this.models[0].position.Y < 0)
                    {
                        b = this.rnd.Next(0, 13);
                    }
                    else
                    {
                        b = this.rnd.Next(-13, -3);
                    }
                    this.stars.Add(new Star(Game, this, 0, Game.Content.Load<Model>("Models/star"), new Vector3(a, b, 0f)));
                    this.timestar = 0;
                }
                // Between 7500 and 8900 ms after a spawn, the oldest star bursts into particles
                // and is removed; this is its expiry when not collected.
                if ((this.timestar > 7500) && (this.timestar < 8900) && (this.stars.Count > 0))
                {
                   
                    this.explosions.Add(new ParticleExplosion(this.game.GraphicsDevice, this.stars[0].position, rnd.Next(particleExplosionSettings.minLife, particleExplosionSettings.maxLife), rnd.Next(particleExplosionSettings.minRoundTime, particleExplosionSettings.maxRoundTime), rnd.Next(particleExplosionSettings.minParticlesPerRound, particleExplosionSettings.maxParticlesPerRound), rnd.Next(particleExplosionSettings.minParticles, particleExplosionSettings.maxParticles), new Vector2(explosionTexture.Width, explosionTexture.Height), particleSettings));

                    this.stars.Remove(this.stars[0]);
                }
                // Only the oldest star is updated and tested: twice against the player and once
                // against the lasers.
                if ((this.timewarpactived == false) && (this.stars.Count > 0))
                {
                    this.stars[0].Update();

                    this.stars[0].Collisiondetection(this.models[0]);
                    this.stars[0].Collisiondetection2(this.models[0]);
                    this.stars[0].Collisiondetection3(this.shots);

                }


                base.Update(gameTime);
            }// chiusura machinestate
        }
        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);
        }
        /// <summary>
        /// Corner is 0..11, so 4 of 12 rolls (one in three) place the enemy at a fixed corner.
        /// Other rolls use a random point in X -20..19 and Y -12..11. While that point is within 12
        /// units of the player, it is redrawn in the quadrant opposite the player. Example: player
        /// at (5, 3) and first draw (8, 1) gives a distance of about 3.6, so X is redrawn from
        /// -20..-1 and Y from -12..-1. Type 4 skips both and keeps the first draw, even if it is
        /// near the player.
        /// </summary>
        public void Spawn(int i)
        {
            Vector2 playerPosition = new Vector2(this.models[0].position.X, this.models[0].position.Y);
            int spawnX;
            int spawnY;
            int corner = rnd.Next(0, 12);
            spawnX = rnd.Next(-20, 20);
            spawnY = rnd.Next(-12, 12);
            if ((corner == 0) && (i != 4))
            {
                spawnX = 30; spawnY = 18;
            }
            if ((corner == 1) && (i != 4))
            {
                spawnX = 30; spawnY = -18;
            }
            if ((corner == 2) && (i != 4))
            {
                spawnX = -30; spawnY = 18;
            }
            if ((corner == 3) && (i != 4))
            {
                spawnX = -30; spawnY = -18;
            }
            if ((corner > 3) && (i != 4))
            {
                while (Math.Sqrt(Math.Pow((spawnX - playerPosition.X), 2) + Math.Pow((spawnY - playerPosition.Y), 2)) < 12)
                {
                    if (playerPosition.X >= 0)
                    {
                        spawnX = rnd.Next(-20, 0);
                        if (playerPosition.Y >= 0)
                        {
                            spawnY = rnd.Next(-12, 0);
                        }
                        else
                        {
                            spawnY = rnd.Next(0, 12);
                        }
                    }
                    else
                    {
                        spawnX = rnd.Next(0, 20);
                        if (playerPosition.Y >= 0)
                        {
                            spawnY = rnd.Next(-12, 0);
                        }
                        else
                        {
                            spawnY = rnd.Next(0, 12);
                        }
                    }
                }
            }
            enemies.Add(new Enemy(game,this, i, new Vector3(spawnX, spawnY, 0f)));
        }
        /// <summary>
        /// Places the enemy exactly at the given point, with no distance check.
        /// </summary>
        public void Spawn(int i,Vector3 position)
        {
           enemies.Add(new Enemy(game, this, i, position));
        }
        /// <summary>
        /// The argument does not affect placement; each spider gets a random X in -20..19 and Y in
        /// -13..12.
        /// </summary>
        public void Spawnspider(int i)
        {
            this.spiders.Add(new Spidernormal(spider1, this, rnd.Next(-20, 20), rnd.Next(-13, 13)));
        }
        /// <summary>
        /// Removes the given spider by reference; with no match the list is left unchanged.
        /// </summary>
        public void deletespider(Spidernormal spider)
        {
            for (int i = 0; i < spiders.Count; i++)
            {
                if (spiders[i] == spider)
                {
                    spiders.Remove(spider);
                }


            }
        }
        public void Fire(Vector3 shotdirection, Vector3 position, int type)
        {


            // Every laser shares the single instance of the hat sound.
            shots.Add(new Laser(game, this,lasermodel,shotdirection, position, type, hatInstance));
            starshot = true;
        }
        /// <summary>
        /// Returns the round to its starting values while keeping the player object: bombs go back
        /// to 3 and death is cleared. pausereleased starts false, so Start must be released once
        /// before pause can be toggled.
        /// </summary>
        public void reset()
        {
            
            enemies = new List<Enemy>();
            shots = new List<Laser>();
            spiders = new List<Spidernormal>();
            stars = new List<Star>();
            explosions = new List<ParticleExplosion>();
            level1 = new LevelInfo(game);
            timewarpactived = false;
            bombactived = false;
            timebomb = 0;
            warpstoragemax = 5000;
            warpstorage = 5000;
            warpgone = 0;
            timesincelastevent = 0;
            timenextevent = 20000;
            events = new List<Vector2>();
            starshot = false;
            timepreviousevent = 0;
            timestar = 10000;
            Time = new TimeSpan(0, 0, 5, 0, 0);
            level1 = new LevelInfo(game);
            pause = false;
            elapsedpausetime = 0;
            pausereleased = false;
            models[0].bombs = 3;
            bloomcomponent = new BloomComponent(game);
            models[0].death = false;
            deathtime = 0;
            buttonexitreleased = false;
        }

    }
}
