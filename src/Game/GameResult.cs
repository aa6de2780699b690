/*
 * Stores a finished game's winner flag, both scores and whether it was simulated, and packs them
 * into a fixed 10-byte binary record. The byte-array constructor and SerializeToBuffer walk the
 * same field order using an offset owned by the caller. GetObjectSize gives the record length.
 */
#pragma warning disable 0649

using System;
using System.Text;            

namespace Game
{
    public class GameResult : IGameResult
    {
        /// <summary>
        /// Reads the record at ptr and leaves ptr just past it, so a caller can decode consecutive
        /// records. BitConverter uses the machine's byte order.
        /// </summary>
        public GameResult(byte[] data, ref int ptr)
        {
            _homeTeamWon = BitConverter.ToBoolean(data, ptr);
            ptr += 1;

            _awayTeamScore = BitConverter.ToInt32(data, ptr);
            ptr += 4;
            _homeTeamScore = BitConverter.ToInt32(data, ptr);
            ptr += 4;

            _wasSimmed = BitConverter.ToBoolean(data, ptr);
            ptr += 1;
        }

        /// <summary>
        /// The parameters take the home score first, while the binary record stores the away score
        /// first.
        /// </summary>
        public GameResult(bool homeTeamWon, int homeTeamScore, int awayTeamScore, bool wasSimmed = false)
        {
            _homeTeamWon = homeTeamWon;
            _awayTeamScore = awayTeamScore;
            _homeTeamScore = homeTeamScore;
            _wasSimmed = wasSimmed;
        }

        #region public, private, protected member variables

        public bool WasGameSimmed
        {
            get { return _wasSimmed; }
        }

        public TeamSide WinningSide
        {
            // Taken from the stored flag, not from comparing the scores.
            get { return _homeTeamWon ? TeamSide.Home : TeamSide.Away; }
        }

        public int HomeTeamScore
        {
            get { return _homeTeamScore; }
        }

        public int AwayTeamScore
        {
            get { return _awayTeamScore; }
        }

        #endregion

        #region private fields

        private bool _homeTeamWon;
        private int _homeTeamScore;
        private int _awayTeamScore;
        private bool _wasSimmed;

        #endregion

        /// <summary>
        /// Needs 10 free bytes starting at ptr and returns the offset just after them, ready for
        /// the next record.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(_homeTeamWon), 0, buffer, ptr, 1);
            ptr += 1;

            Buffer.BlockCopy(BitConverter.GetBytes(_awayTeamScore), 0, buffer, ptr, 4);
            ptr += 4;
            Buffer.BlockCopy(BitConverter.GetBytes(_homeTeamScore), 0, buffer, ptr, 4);
            ptr += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(_wasSimmed), 0, buffer, ptr, 1);
            ptr += 1;

            return ptr;
        }

        public static int GetObjectSize()
        {
            int size = 0;

            // 1 + 2 × 4 + 1 = 10 bytes, matching the four fields written and read.
            size = sizeof(bool) + (2 * sizeof(int)) + sizeof(bool);

            return size;
        }
    }
}
#pragma warning restore 0649
