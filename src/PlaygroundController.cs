/*
 * Runs one play session of the scene. Awake publishes the component through the static instance
 * and starts the music. Start resets score, lives, panels and the player and traffic controllers.
 * Update then drives each frame in a fixed order: depth sorting, distance score, achievements, the
 * score label, and the MyUpdate of player, world and traffic. The PAUSE flag is the shared gate:
 * pause, game-over and achievement panels set it, Continue and Start clear it, and while it is set
 * Update, the speed setters and Accident do nothing. Losing a life runs as a tween chain from
 * Accident through ShrinkLifeIcon to UseLife.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

    public class PlaygroundController : BaseController
    {
        #region Members

        public static PlaygroundController instance;

        /// <summary>
        /// Number of lives spent plus one. Lifes is indexed from its end with it, so with three
        /// icons the first accident hits index 2, the next index 1, then index 0.
        /// </summary>
        private int countLife = 1;
        /// <summary>
        /// Best distance, loaded from and saved to PlayerPrefs under "bestScore".
        /// </summary>
        private int IntBestScore;
        private int IntScore;

        /// <summary>
        /// Shared gate checked by Update, SpeedUp, SpeedDown, Accident and ShowMyAchieve.
        /// </summary>
        public bool PAUSE;
        private bool showMenu;
        /// <summary>
        /// Set by Restart; Start skips WorldMove.Init while it is true on this instance and then
        /// clears it.
        /// </summary>
        private bool restarting;

        public Text Score;

        public List<GameObject> Lifes;

        /// <summary>
        /// Transforms whose z is recomputed from their y by SetZposition on every unpaused frame.
        /// </summary>
        public List<Transform> ObjectsAll;

        #endregion

        #region Gui memebers

        public MyMenu menuGameOver;
        public MyMenu menuPause;
        public MyAchievement achievement;

        public Text scoreLevelText;
        public Text scoreValueText;
        public Text bestScoreText;
        public Text bestValueScoreValueText;


        #endregion

        #region Audio
        public AudioClip music;
        public AudioClip sound_startGame;
        public AudioClip sound_Menu;
        #endregion
        #region Public region
        /// <summary>
        /// Picks the winner and position text shown by ShowGameOver.
        /// </summary>
        public bool playerWin;
        #endregion
        #region Methods
        /// <summary>
        /// Sets the forward world velocity: 1 step normally, -0.8 while the player is slowed, and 0
        /// while hit. The hit check runs last, so it wins over the slowdown.
        /// </summary>
        public void SpeedUp()
        {
            if (!PAUSE)
            {
                float speed = 1;
                if(PlayerController.Instance.slowDown)
                {
                    speed = -0.8f;
                }
                if (PlayerController.Instance.onHit)
                {
                    speed = 0f;
                }
                WorldMove.instance.SetVelosity(speed * MyConstants.speedstep);
            }
        }

        /// <summary>
        /// Same priority as SpeedUp, but backwards: -1 step, -2 while slowed, 0 while hit.
        /// </summary>
        public void SpeedDown()
        {
            if (!PAUSE)
            {
                int speed = -1;
                if (PlayerController.Instance.slowDown)
                {
                    speed = -2;
                }
                if (PlayerController.Instance.onHit)
                {
                    speed = 0;
                }
                WorldMove.instance.SetVelosity(speed * MyConstants.speedstep);
            }
        }

        /// <summary>
        /// Clears the remembered level to 0 before reloading the game scene.
        /// </summary>
        public void ShowMap()
        {
            BufferManager.SetVar(BufferManagerVars.LastPlayedLevel, 0);

            instance.Restart();
        }

        /// <summary>
        /// Ignored while MyConstants.anim is true. Unpauses PauseManager and resets achievements
        /// before switching scenes.
        /// </summary>
        public void Restart()
        {
            if (MyConstants.anim == false)
            {
                UnityEngine.Debug.Log("RESTART");
                restarting = true;

                PauseManager.SetPause(false);
                achievement.ResetSelf();
                SceneLoader.SwitchToScene(Scenes.game);
            }
        }

        /// <summary>
        /// Acts only on the first call; a second Pause while paused plays no sound and does not
        /// show the panel again.
        /// </summary>
        public void Pause()
        {
            if (MyConstants.anim == false)
            {
                if (PAUSE == false)
                {
                    PAUSE = true;
                    PauseManager.SetPause(true);

                    AudioController.PlaySound(sound_Menu);
                    menuPause.Show(MyConstants.timeShow);
                }
            }
        }

        /// <summary>
        /// PAUSE stays true, so this controller stops updating, while PauseManager is unpaused
        /// before the main menu scene loads.
        /// </summary>
        public void Menu()
        {
            if (MyConstants.anim == false)
            {
                PAUSE = true;
                PauseManager.SetPause(false);

                SceneLoader.SwitchToScene(Scenes.MainMenu);
            }
        }

        /// <summary>
        /// Clears both pause flags and hides the pause panel; unlike Pause, it does not check PAUSE
        /// first.
        /// </summary>
        public void Continue()
        {
            if (MyConstants.anim == false)
            {
                PAUSE = false;
                PauseManager.SetPause(false);
                AudioController.PlaySound(sound_startGame);

                menuPause.Hide(MyConstants.timeHide);
            }
        }

        /// <summary>
        /// Endless-mode ending: freezes tweens and world motion, then shows the distance and the
        /// best score.
        /// </summary>
        public void ShowGameOverInfinit()
        {
            if (MyConstants.anim == false)
            {
                PAUSE = true;

                DOTween.PauseAll();

                AudioController.PlaySound(sound_Menu);

                WorldMove.instance.SetVelosity(0);

                achievement.ResetSelf();


                // The distance is truncated, so 152.9 becomes 152. The best score is replaced and
                // saved only when it is strictly beaten.
                IntScore = (int)WorldMove.instance.GetDistance();

                if (IntScore > IntBestScore)
                {
                    IntBestScore = IntScore;
                    PlayerPrefs.SetInt("bestScore", IntBestScore);
                }
                scoreLevelText.text = "SCORE";
                scoreValueText.text = string.Empty + IntScore;
                bestScoreText.text = "BEST";
                bestValueScoreValueText.text = string.Empty + IntBestScore;

                menuGameOver.Show(MyConstants.timeShow);
                menuPause.Hide(0);
            }
        }

        /// <summary>
        /// Level-mode ending: shows the last played level and, from playerWin, either "You" in
        /// position 1 or "Bot" with the player in position 2.
        /// </summary>
        public void ShowGameOver()
        {
            if (MyConstants.anim == false)
            {
                PAUSE = true;

                DOTween.PauseAll();

                AudioController.PlaySound(sound_Menu);

                WorldMove.instance.SetVelosity(0);

                achievement.ResetSelf();


                IntScore = (int)WorldMove.instance.GetDistance();

                scoreLevelText.text = "Level " + BufferManager.GetVar<int>(BufferManagerVars.LastPlayedLevel);
                scoreValueText.text = string.Empty;
                bestScoreText.text = "WINNER: " + (playerWin ? "You" : "Bot");
                bestValueScoreValueText.text = "Your position: " + (playerWin ? "1" : "2");

                menuGameOver.Show(MyConstants.timeShow);
                menuPause.Hide(0);
            }
        }


        /// <summary>
        /// Starts the life-loss chain: shake the current icon, then ShrinkLifeIcon, then UseLife.
        /// Ignored while paused.
        /// </summary>
        public void Accident()
        {
            if (PAUSE)
            {
                return;
            }

            Lifes[Lifes.Count - countLife].transform.DOShakeScale(0.7F, 1, 10, 90).OnComplete(ShrinkLifeIcon);

        }

        /// <summary>
        /// Pauses and shows the achievement panel, passing gameOver on after Show. Ignored if
        /// already paused.
        /// </summary>
        public void ShowMyAchieve(bool gameOver)
        {
            if (MyConstants.anim == false)
            {
                if (!PAUSE)
                {
                    PAUSE = true;

                    DOTween.PauseAll();

                    AudioController.PlaySound(sound_Menu);

                    achievement.Show(MyConstants.timeShow);
                    achievement.gameOver = gameOver;
                }
            }
        }

        public void Awake()
        {
            instance = this;
            AudioControllerBase.PlayMusic(music, 1f);
        }

        void Start()
        {
            if (restarting == false)
            {
                WorldMove.instance.Init();
            }

            AudioController.PlaySound(sound_startGame);
            restarting = false;
            // Reading the key and writing it back stores 0 when it is missing, since GetInt
            // returns 0 by default.
            IntBestScore = PlayerPrefs.GetInt("bestScore");
            PlayerPrefs.SetInt("bestScore", IntBestScore);

            Score.text = 0 + " m";
            countLife = 1;

            IntScore = 0;
            PAUSE = false;
            
            // Each panel is activated and marked shown, then hidden with zero duration, so every
            // panel starts the session hidden.
            menuGameOver.SetMyActive(true);
            menuGameOver.show = true;
            menuGameOver.Hide(0);
            
            menuPause.SetMyActive(true);
            menuPause.show = true;
            menuPause.Hide(0);

            achievement.SetMyActive(true);
            achievement.show = true;
            achievement.Hide(0);
            achievement.ResetSelf();

            // Clears the shared flag that makes Restart, Pause, Menu, Continue and the game-over
            // and achievement methods ignore calls.
            MyConstants.anim = false;

            PlayerController.Instance.CleanTween();
            PlayerController.Instance.Init();
            TrafficController.Instance.Init();

            // Restores the icons that ShrinkLifeIcon scaled to zero.
            foreach (var item in Lifes)
            {
                item.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
            }
        }

        /// <summary>
        /// Teardown: hides all panels at once and lets WorldMove quit.
        /// </summary>
        public override void Release()
        {
            menuPause.Hide(0);
            menuGameOver.Hide(0);
            achievement.Hide(0);
            achievement.ResetSelf();

            WorldMove.instance.OnQuit();
        }

        void Update()
        {

            if (PAUSE)
            {
                return;
            }

            SetZposition();

            // In a level the label stops at distanceToReach: with 500 to reach, a distance of 512
            // shows "500 m". Endless mode shows the raw distance.
            IntScore = (int)WorldMove.instance.GetDistance();
            achievement.SetCountOpenHeroes(IntScore);
            achievement.ShowNewPerson(IntScore);

            if (WorldMove.instance.infinitLevel)
            {
                Score.text = IntScore + " m";
            }
            else if (IntScore <= WorldMove.instance.distanceToReach)
            {
                Score.text = IntScore + " m";
            }
            else
            {
                Score.text = WorldMove.instance.distanceToReach + " m";
            }

            // Player, world and traffic update only here, after the score, so a pause halts all
            // three.
            PlayerController.Instance.MyUpdate();
            WorldMove.instance.MyUpdate();
            TrafficController.Instance.MyUpdate();
        }

        /// <summary>
        /// Maps y to a depth: the result equals y / distanceHide. With distanceHide 10, y 5 gives
        /// 0.5 and y -5 gives -0.5, so the depth stays within -1..1 while |y| is within
        /// distanceHide.
        /// </summary>
        public static float calcZpositionCar(float positionY)
        {
            float Ofsset = (MyConstants.distanceHide - Mathf.Abs(positionY)) / MyConstants.distanceHide;

            if (positionY > 0)
            {
                return 1 - Ofsset;
            }
            else
            {
                return -(1 - Ofsset);
            }

        }

        /// <summary>
        /// Uses MyConstants.vec as a shared scratch vector to write each object's z.
        /// </summary>
        private void SetZposition()
        {
            foreach (var item in ObjectsAll)
            {
                MyConstants.vec = item.position;
                MyConstants.vec.z = calcZpositionCar(MyConstants.vec.y);
                item.position = MyConstants.vec;
            }
        }

        /// <summary>
        /// Second step of the life chain: scales the same icon to zero, then calls UseLife.
        /// </summary>
        private void ShrinkLifeIcon()
        {
            Lifes[Lifes.Count - countLife].transform.DOScale(Vector3.zero, 0.5F).OnComplete(UseLife);
        }

        /// <summary>
        /// Spends the life. When countLife already equals the number of icons, the last one is gone
        /// and the achievement panel opens as game over; otherwise the next lower index becomes
        /// current.
        /// </summary>
        private void UseLife()
        {

            if (countLife == Lifes.Count)
            {
                ShowMyAchieve(true);
            }
            else
            {
                countLife++;
            }

        }
        #endregion
    }
