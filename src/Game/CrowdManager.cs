/*
 * Drives the stadium crowd's look from ball game events by swapping textures on the materials of
 * objects tagged "Crowd". Awake subscribes to the model's hit, out, offense, run, reset and
 * restore events and to the simulation's logic tick. Init then tints the crowd in the home team's
 * color and shows the sitting pose. Some handlers change the mood at once, while others set
 * next-frame flags that Execute reads on the logic tick to pick a mood after a play reset or a
 * no-doubter hit. currentState prevents texture rewrites when the mood has not changed.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class CrowdManager : ManagerSingleton<CrowdManager> 
    {
        /// <summary>
        /// Each pose selects one texture and mask pair in GetCrowdTexture and GetCrowdTextureMask.
        /// </summary>
        public enum CrowdState
        {
            Sitting = 0,
            Clapping = 1,
            Cheering = 2,
        };

        #region Private Variables
        /// <summary>
        /// Per-pose textures are assigned in the inspector; on each mood change the main texture
        /// and its mask are swapped together.
        /// </summary>
        [SerializeField]
        private Texture SittingTexture;
        [SerializeField]
        private Texture SittingTextureMask;
        [SerializeField]
        private Texture ClappingTexture;
        [SerializeField]
        private Texture ClappingTextureMask;
        [SerializeField]
        private Texture CheeringTexture;
        [SerializeField]
        private Texture CheeringTextureMask;

        /// <summary>
        /// These three arrays share indices, one entry per tagged crowd object, and are filled by
        /// CacheCrowdMeshRendererMaterial.
        /// </summary>
        private GameObject[] CrowdObject;
        private MeshRenderer[] CrowdMeshRenderer;
        private Material[] CrowdMeshRendererMaterial;
        /// <summary>
        /// Set by the first non-default mood change or the first play reset; Execute only applies
        /// the reset mood once it is true.
        /// </summary>
        private bool defaultStateChanged = false;
        /// <summary>
        /// Set by OnBallHit and consumed by Execute only while the model reports a no-doubter;
        /// otherwise it stays set until OnPlayReset clears it.
        /// </summary>
        private bool OnBallHitNextFrame = false;
        private bool OnPlayResetNextFrame = false;
        /// <summary>
        /// Last applied pose; it starts as Sitting to match the textures Init writes.
        /// </summary>
        private CrowdState currentState = CrowdState.Sitting;

        /// <summary>
        /// Shader property names: the team tint color and the team-color mask texture.
        /// </summary>
        private readonly string TeamColor = "_Color";
        private readonly string TeamColorMask = "_TeamTex";

        private BallGameModel ballGameModel;
        #endregion

        #region Override Functions
        /// <summary>
        /// Every subscription added here needs a matching removal in OnDestroy.
        /// </summary>
        protected override void Awake()
        {
            ManagerSingleton<SimulationManager>.Instance.OnLogic += Execute;
            ballGameModel = ManagerSingleton<BallGameModel>.Instance;
            ballGameModel.OnBallHit += OnBallHit;
            ballGameModel.OnOut += OnOut;
            ballGameModel.OnOffenseEvent += OnOffenseEvent;
            ballGameModel.OnRunScored += OnRunScored;
            ballGameModel.OnPlayReset += OnPlayReset;
            ballGameModel.OnRestoreInProgressGame += OnRestoreInProgressGame;
            Init();
        }

        protected override void Init()
        {
            // The tint always comes from the home team's data, whichever side is batting.
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup as GameSetup;
            var homeTeam =  gameSetup.GetTeam(TeamSide.Home);
            var homeCYVERA = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam);
            Color homeColor = homeCYVERA.Color;
            // Caching first lets the three setter calls below skip their own lazy cache step.
            CacheCrowdMeshRendererMaterial();
            SetCrowdTexture(GetCrowdTexture(CrowdState.Sitting));
            SetCrowdTextureMask(GetCrowdTextureMask(CrowdState.Sitting));
            SetCrowdTextureColor(homeColor);
            // currentState is already Sitting and defaultState is true, so this call writes no
            // textures and leaves defaultStateChanged false.
            ChangeCrowdMood(CrowdState.Sitting, true);
        }
        #endregion

        void OnDestroy()
        {
            // Either singleton may already be gone during teardown, so each one is checked before
            // unhooking.
            if(ManagerSingleton<BallGameModel>.IsValid())
            {
                ballGameModel = ManagerSingleton<BallGameModel>.Instance;
                ballGameModel.OnBallHit -= OnBallHit;
                ballGameModel.OnOut -= OnOut;
                ballGameModel.OnOffenseEvent -= OnOffenseEvent;
                ballGameModel.OnRunScored -= OnRunScored;
                ballGameModel.OnPlayReset -= OnPlayReset;
                ballGameModel.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            }

            if(ManagerSingleton<SimulationManager>.IsValid())
                ManagerSingleton<SimulationManager>.Instance.OnLogic -= Execute;
        }

        public void Execute(float deltaTime)
        {
            // Runs once per reset because the flag is cleared below. The mood depends on the start
            // base of the first active runner other than the batter. For example, a runner
            // starting on second gives Clapping, and a runner starting on first gives Sitting.
            if(OnPlayResetNextFrame && defaultStateChanged)
            {
                //If someone is on 2nd or 3rd base and it is play reset, change crowd mood to clapping for a little bit.
                if (ballGameModel.RunnerCollection != null && ballGameModel.RunnerCollection.ActiveRunnersWithoutBatter != null &&
                    ballGameModel.RunnerCollection.ActiveRunnersWithoutBatter.First() != null && ballGameModel.RunnerCollection.ActiveRunnersWithoutBatter.First().StartBase != null)
                {
                    switch (ballGameModel.RunnerCollection.ActiveRunnersWithoutBatter.First().StartBase.BaseType)
                    {
                        case eBaseType.ke_SecondBase:
                        case eBaseType.ke_ThirdBase:
                            ChangeCrowdMood(CrowdState.Clapping);
                            break;
                        default:
                            ChangeCrowdMood(CrowdState.Sitting);
                            break;
                    }
                }
                else
                {
                    ChangeCrowdMood(CrowdState.Sitting);
                }
                OnPlayResetNextFrame = false;
            }
            // For example, a no-doubter hit gives Clapping if the home team is pitching and
            // Cheering if the away team is pitching.
            if (OnBallHitNextFrame && ballGameModel.IsNoDoubter)
            {
                // If home team is pitching, change crowd mood to clapping for a little bit
                if(ballGameModel.IsHomeTeamPitching())
                {
                    ChangeCrowdMood(CrowdState.Clapping);
                }
                else
                {
                    ChangeCrowdMood(CrowdState.Cheering);
                }
                OnBallHitNextFrame = false;
            }
        }

        #region CrowdState Functions
        /// <summary>
        /// Fly balls and line drives get an immediate clap, which Execute may replace with the
        /// no-doubter reaction on a later tick.
        /// </summary>
        void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
        {
            OnBallHitNextFrame = true;
            //If it is a Fly Ball or Line Drive, change crowd mood to clapping for a little even if they are batting. 
            if(hitType == eHitType.FlyBall || hitType == eHitType.LineDrive)
            {
                ChangeCrowdMood(CrowdState.Clapping);
            }
        }

        void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
        {
            // If away team is batting and it is a homerun, cheer the crowd up!
            if(!(ballGameModel.IsHomeTeamPitching()) && offenseEvent == eOffenseEvent.HomeRun)
            {
                ChangeCrowdMood(CrowdState.Cheering);
            }
        }

        void OnRunScored(int quantity)
        {
            // If there are a positive amount of runs and away team is batting, cheer the crowd up!
            if(quantity > 0 && !ballGameModel.IsHomeTeamPitching())
            {
                ChangeCrowdMood(CrowdState.Cheering);
            }
        }

        /// <summary>
        /// Claps only when the home team is pitching and Outs has reached
        /// BallGameModel.kOutPerInningSide.
        /// </summary>
        void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            if(ballGameModel.IsHomeTeamPitching() && ballGameModel.Outs == BallGameModel.kOutPerInningSide)
            {
                ChangeCrowdMood(CrowdState.Clapping);
            }
        }
        /// <summary>
        /// Defers the reset reaction to Execute and drops any pending hit reaction so it cannot
        /// fire after the play ends. Both parameters are unused.
        /// </summary>
        void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            OnPlayResetNextFrame = true;
            if(!defaultStateChanged)
            {
                defaultStateChanged = true;
            }
            OnBallHitNextFrame = false;
        }
        /// <summary>
        /// Restoring an in-progress game is handled as a reset with no new half inning and no new
        /// batter.
        /// </summary>
        void OnRestoreInProgressGame()
        {
            OnPlayReset(false, false);
        }

        /// <summary>
        /// Any call with defaultState false marks the default state as changed. Textures are
        /// written only when the pose differs from currentState, so repeating a mood costs nothing.
        /// </summary>
        public void ChangeCrowdMood(CrowdState crowdState, bool defaultState = false)
        {
            if(!defaultState && !defaultStateChanged)
            {
                defaultStateChanged = true;
            }

            if(currentState != crowdState)
            {
                SetCrowdTexture(GetCrowdTexture(crowdState));
                SetCrowdTextureMask(GetCrowdTextureMask(crowdState));
                currentState = crowdState;
            }
        }
        #endregion

        #region CrowdMesh Functions
        /// <summary>
        /// Finds the objects tagged "Crowd" and caches each one's MeshRenderer and material. In
        /// Unity, reading renderer.material gives that renderer its own material instance, so later
        /// writes change only these crowd objects.
        /// </summary>
        void CacheCrowdMeshRendererMaterial()
        {

            if (CrowdObject == null)
            {
                CrowdObject = GameObject.FindGameObjectsWithTag ("Crowd");
            }

            if (CrowdObject == null)
            {
                Debug.LogError("Cannot find Crowd Tag Object");
                return;
            }
            CrowdMeshRenderer = new MeshRenderer[CrowdObject.Length];
            for (int i = 0; i < CrowdMeshRenderer.Length; i++)
            {
                CrowdMeshRenderer[i] = CrowdObject[i].GetComponent<MeshRenderer>();
            }

            if (CrowdMeshRenderer == null)
            {
                Debug.LogError("Cannot find Mesh Renderer in the Crowd Tag Object");
            }
            CrowdMeshRendererMaterial = new Material[CrowdObject.Length];
            for (int i = 0; i < CrowdMeshRendererMaterial.Length; i++)
            {
                CrowdMeshRendererMaterial [i] = CrowdMeshRenderer [i].material;
            }

            if (CrowdMeshRendererMaterial == null)
            {
                Debug.LogError("Cannot find Mesh Renderer Material in the Crowd Tag Object");
            }
        }

        /// <summary>
        /// Each setter caches the materials lazily when needed and returns without doing anything
        /// if none could be cached.
        /// </summary>
        void SetCrowdTexture(Texture texture)
        {
            if(CrowdMeshRendererMaterial == null)
            {
                CacheCrowdMeshRendererMaterial();
                if(CrowdMeshRendererMaterial == null)
                    return;
            }
            for (int i = 0; i < CrowdMeshRendererMaterial.Length; i++)
            {
                CrowdMeshRendererMaterial[i].mainTexture = texture;
            }
        }

        void SetCrowdTextureMask(Texture texture)
        {
            if(CrowdMeshRendererMaterial == null)
            {
                CacheCrowdMeshRendererMaterial();
                if(CrowdMeshRendererMaterial == null)
                    return;
            }
            for (int i = 0; i < CrowdMeshRendererMaterial.Length; i++)
            {
                CrowdMeshRendererMaterial[i].SetTexture(TeamColorMask, texture);
            }
        }

        /// <summary>
        /// Only Init calls this; mood changes leave the tint as it is.
        /// </summary>
        void SetCrowdTextureColor(Color teamColor)
        {
            if(CrowdMeshRendererMaterial == null)
            {
                CacheCrowdMeshRendererMaterial();
                if(CrowdMeshRendererMaterial == null)
                    return;
            }
            for (int i = 0; i < CrowdMeshRendererMaterial.Length; i++)
            {
                CrowdMeshRendererMaterial[i].SetColor(TeamColor, teamColor);
            }
        }
        #endregion

        #region Texture Getter
        /// <summary>
        /// Unknown values fall back to the sitting texture; the mask getter below does the same.
        /// </summary>
        Texture GetCrowdTexture(CrowdState crowdState)
        {
            switch (crowdState)
            {
                case CrowdState.Sitting:
                    return SittingTexture;
                case CrowdState.Clapping:
                    return ClappingTexture;
                case CrowdState.Cheering:
                    return CheeringTexture;
                default:
                    return SittingTexture;
            }
        }

        Texture GetCrowdTextureMask(CrowdState crowdState)
        {
            switch (crowdState)
            {
                case CrowdState.Sitting:
                    return SittingTextureMask;
                case CrowdState.Clapping:
                    return ClappingTextureMask;
                case CrowdState.Cheering:
                    return CheeringTextureMask;
                default:
                    return SittingTextureMask;
            }
        }
        #endregion
    }
}
