/*
 * Drives the pitcher when it is AI controlled, reading its tuning from the shared BallGameModel
 * and handing pitching to the pitcher's behavior tree on reset. Two debug helpers draw vertical
 * marker lines on the field: one for a pitch decision's targets, one for the strike-zone width
 * limits returned by AiPitchData.GetZoneLimits. Per-frame work is left to the base Execute.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class AiPitcherController : PitcherController
    {
        public AiPitcherController(Fielder fielder) : base(fielder)
        {
        }

        /// <summary>
        /// Read through the model on every access, so it always reflects the constants the model
        /// currently holds.
        /// </summary>
        public static AIPitcherConstants AiPitcherConstants
        {
            get
            {
                return ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
            }
        }

        protected override PitchData CreatePitchData()
        {
            return null;
        }
        
             
        void DebugDrawAIDecisions(AiPitchData pitchData)
        {
            if (pitchData != null)
            {
                BoxCollider strikeZone = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;
                Vector2 strike = strikeZone.transform.right.ToVector2XZ();
                float offset = pitchData.PitcherTargetOffset;
                Vector2 center = (strike * offset) + ManagerSingleton<BallGameModel>.Instance.DefenseDefaultPositions[0].position.ToVector2XZ();
                DebugTools.DrawDebugVerticalLineV2(center, 3.0f, Color.magenta);
                DebugTools.DrawDebugVerticalLineV2(pitchData.PitchTarget, 3.0f, Color.cyan);
            }
        }

        public enum eSide
        {
            Left,
            Right,
        }

        /// <summary>
        /// Marks the strike zone's width limits at its front edge in four colours, one pair of
        /// lines per GetZoneLimits setting.
        /// </summary>
        void DebugDrawZones()
        {
            BoxCollider strikeZone = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;

            // Front-edge centre: the zone's XZ position moved forward by half of its local depth,
            // size.z.
            Vector2 fwd = strikeZone.transform.position.ToVector2XZ() + (strikeZone.transform.forward.ToVector2XZ() * strikeZone.size.z * 0.5f);
            Vector2 right = strikeZone.transform.right.ToVector2XZ();

            // Half the zone's local width; with size.x = 0.6 every GetZoneLimits call below
            // receives 0.3.
            float zLimitBig = strikeZone.size.x * 0.5f;

            DebugTools.DrawDebugVerticalLineV2(fwd, 3.0f, Color.black);

            // Each pair uses element [1] as a distance along +right and -right from the front
            // edge, giving two symmetric lines; right is normalized because dropping Y from a
            // tilted axis can shorten it. Colours: green for (true, Easy), blue for (true, Hard),
            // yellow for (false, Hard), red for (false, Easy).
            float[] limitZoneZero = AiPitchData.GetZoneLimits(zLimitBig, true, eZoneDifficulty.Easy);
            Vector2 leftBigLimit = (right.normalized * limitZoneZero[1]) + fwd;
            Vector2  rightBiglimit = ((-1.0f * right.normalized) * limitZoneZero[1]) + fwd;

            DebugTools.DrawDebugVerticalLineV2(leftBigLimit, 3.0f, Color.green);
            DebugTools.DrawDebugVerticalLineV2(rightBiglimit, 3.0f, Color.green);

            float[] limitZoneBall = AiPitchData.GetZoneLimits(zLimitBig, true, eZoneDifficulty.Hard);
            Vector2 leftExtBigLimit = (right.normalized * limitZoneBall[1]) + fwd;
            Vector2  rightExtBiglimit = ((-1.0f * right.normalized) * limitZoneBall[1]) + fwd;

            DebugTools.DrawDebugVerticalLineV2(leftExtBigLimit, 3.0f, Color.blue);
            DebugTools.DrawDebugVerticalLineV2(rightExtBiglimit, 3.0f, Color.blue);


            float[] limitZoneIn = AiPitchData.GetZoneLimits(zLimitBig, false, eZoneDifficulty.Hard);
            Vector2 leftInLimit = (right.normalized * limitZoneIn[1]) + fwd;
            Vector2  rightInlimit = ((-1.0f * right.normalized) * limitZoneIn[1]) + fwd;

            DebugTools.DrawDebugVerticalLineV2(leftInLimit, 3.0f, Color.yellow);
            DebugTools.DrawDebugVerticalLineV2(rightInlimit, 3.0f, Color.yellow);

            float[] limitZoneInstrike = AiPitchData.GetZoneLimits(zLimitBig, false, eZoneDifficulty.Easy);
            Vector2 leftInStrikeLimit = (right.normalized * limitZoneInstrike[1]) + fwd;
            Vector2  rightInstrikelimit = ((-1.0f * right.normalized) * limitZoneInstrike[1]) + fwd;

            DebugTools.DrawDebugVerticalLineV2(leftInStrikeLimit, 3.0f, Color.red);
            DebugTools.DrawDebugVerticalLineV2(rightInstrikelimit, 3.0f, Color.red);
        }

        /// <summary>
        /// The behavior tree is reset every time, but the AI flag and pitching behavior are
        /// switched on only in the Reset or RestoreInProgressGame game states, so in any other
        /// state the pitcher is reset without pitching.
        /// </summary>
        public override void Reset()
        {
            Pitcher.PitcherBT.ResetPitcher();

            if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Reset || ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.RestoreInProgressGame)
            {
                Pitcher.PitcherBT.SetAIVariable(true);
                Pitcher.PitcherBT.EnablePitchingBehavior();
            }
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);
        }
    }
}
