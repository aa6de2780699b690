using System;
using System.Collections.Generic;

namespace Game {
    /// <summary>
    /// Very thinly modified version of Microsoft's .NET implementation of the Random class, found here:
    /// http://referencesource.microsoft.com/#System/services/monitoring/system/diagnosticts/Random.cs
    /// Done to overcome the fact that System.Random can't be serialized.
    /// The purpose of this modified version class is to be serialized into a Zone, then pull out the
    /// random seed when we need to do deserialization later on, meaning the simulation runs identically
    /// with the same random number sequences.
    /// </summary>
    public class SimulationRandom {
        /// <summary>
        /// Separate stream for NextGlobalFloat. The level stacks never draw from it, so global
        /// draws don't shift level sequences.
        /// </summary>
        private Random _globalRandomGenerator;
        /// <summary>
        /// Both stacks always grow and shrink together. The top seed is the one the top generator
        /// was built from, and each level's seed is drawn from the level above it.
        /// </summary>
        private Stack<int> _seeds;
        private Stack<Random> _randomGenerators;

        /// <summary>
        /// Constructor based off the .NET implementation but without the current timestamp
        /// for comparison. No need to use a bunch of different methods for that, use multiple
        /// instances of this class if that's needed.
        /// </summary>
        /// <param name="initialSeed"></param>
        public SimulationRandom(int initialSeed) {
            _globalRandomGenerator = new Random(initialSeed);
            _seeds = new Stack<int>();
            _randomGenerators = new Stack<Random>();

            //First call to level 0 creation, setting the lower levels to be created until we're at bottom.
            _seeds.Push(initialSeed);
            _randomGenerators.Push(new Random(initialSeed));
            // Unity's shared RNG is seeded here too, because NextFloat reads it. Any other code
            // that draws from UnityEngine.Random moves that sequence as well.
            UnityEngine.Random.seed = initialSeed;
            // Builds levels until there is one per SimulationLevel value. Each child seed is the
            // parent's next draw, so the whole chain depends only on initialSeed.
            while (_seeds.Count < (int)SimulationLevel.Count) {
                AddLevel();
            }
        }

        private class Random {
            private const int MBIG = Int32.MaxValue;
            private const int MSEED = 161803398;
            private int inext;
            private int inextp;

            public Random()
                : this(Environment.TickCount) {
            }

            /// <summary>
            /// Constructor unchanged from .NET implementation, see link above.
            /// </summary>
            /// <param name="Seed"></param>
            public Random(int Seed) {
                int ii;
                int mj;
                // Math.Abs(Int32.MinValue) would throw an overflow, so MinValue is treated as
                // MinValue + 1.
                if (Seed == Int32.MinValue) {
                    mj = MSEED - Math.Abs(Int32.MinValue + 1);
                }
                else {
                    mj = MSEED - Math.Abs(Seed);
                }

                SeedArray[55] = mj;
                int mk = 1;
                // Scatters values through SeedArray in the order 21·i mod 55 (21, 42, 8, ...).
                // Each time, mk becomes the difference of the last two values, kept non-negative
                // by adding MBIG.
                for (int i = 1; i < 55; i++) { //Apparently the range [1..55] is special (Knuth) and so we're wasting the 0'th position.
                    ii = (21 * i) % 55;
                    SeedArray[ii] = mk;
                    mk = mj - mk;
                    if (mk < 0) mk += MBIG;
                    mj = SeedArray[ii];
                }
                // Four mixing passes. Each subtracts the entry 31 positions ahead (wrapping within
                // 1..55), again kept in [0, MBIG).
                for (int k = 1; k < 5; k++) {
                    for (int i = 1; i < 56; i++) {
                        SeedArray[i] -= SeedArray[1 + (i + 30) % 55];
                        if (SeedArray[i] < 0) SeedArray[i] += MBIG;
                    }
                }
                inext = 0;
                // inextp starts 31 slots ahead of inext. Sample keeps them 31 apart, which gives
                // the lagged-subtraction generator.
                inextp = 31;
            }
            private int[] SeedArray = new int[56];


            protected virtual double Sample() {
                if ((++inext) >= 56) inext = 1;
                if ((++inextp) >= 56) inextp = 1;

                // The difference is kept in [0, MBIG) and stored back. Sample then returns it
                // scaled into [0, 1).
                int retVal = SeedArray[inext] - SeedArray[inextp];

                if (retVal < 0) retVal += MBIG;

                SeedArray[inext] = retVal;
                return retVal * (1.0 / MBIG);
            }

            /// <summary>
            /// Unchanged from .NET implementation, see link above.
            /// </summary>
            /// <returns></returns>
            public virtual int Next() {
                return (int)(Sample() * Int32.MaxValue);
            }

            /// <summary>
            /// Unchanged from .NET implementation, see link above.
            /// </summary>
            /// <param name="maxValue"></param>
            /// <returns></returns>
            public virtual int Next(int maxValue) {
                if (maxValue < 0) {
                    throw new ArgumentOutOfRangeException("Max value is less than min value.");
                }
                return (int)(Sample() * maxValue);
            }

            /// <summary>
            /// Unchanged from .NET implementation, see link above.
            /// </summary>
            /// <param name="minValue"></param>
            /// <param name="maxValue"></param>
            /// <returns></returns>
            public virtual int Next(int minValue, int maxValue) {
                if (minValue > maxValue) throw new ArgumentOutOfRangeException("Min value is greater than max value.");
                // The range is computed as uint so that maxValue − minValue can't overflow when
                // the spread is wider than Int32. For example, minValue −2e9 and maxValue 2e9
                // gives 4e9.
                uint range = (uint)(maxValue - minValue);

                // When the range is 0 or 1, this returns minValue without calling Sample, so the
                // stream does not advance.
                if (range <= 1) {
                    return minValue;
                }
                return (int)((long)(uint)(Sample() * range) + minValue);
            }

            /// <summary>
            /// Unchanged from .NET implementation, see link above.
            /// </summary>
            /// <param name="buffer"></param>
            public virtual void NextBytes(byte[] buffer) {
                if (buffer == null) throw new ArgumentNullException("buffer");
                for (int i = 0; i < buffer.Length; i++) {
                    buffer[i] = (byte)(Sample() * (Byte.MaxValue + 1));
                }
            }

            /// <summary>
            /// Unchanged from .NET implementation, see link above.
            /// </summary>
            /// <returns></returns>
            public virtual double NextDouble() {
                return Sample();
            }
        }

        /// <summary>
        /// Gets the next random value in the global context, which should be used mostly by
        /// the front-end and Unity application directly.
        /// </summary>
        /// <returns></returns>
        public float NextGlobalFloat() {
            return (float)_globalRandomGenerator.NextDouble();
        }

        /// <summary>
        /// Returns the next value from Unity's random generator, seeded with the initial seed.
        /// Wraps Random.value.
        /// </summary>
        /// <returns></returns>
        public float NextFloat() {
            return UnityEngine.Random.value;
        }

        /// <summary>
        /// Moves to the most recently created higher level RNG stream and generates a place in the stream for
        /// the next lower level stream if it doesn't already exist.
        /// </summary>
        public void Next(SimulationLevel level) {
            // Pops every level deeper than the given one. The given level's generator keeps its
            // current position, so the new children are seeded from fresh draws.
            while (_seeds.Count > (int)level + 1) {
                RemoveLevel();
            }
            //After we removed all RNG streams above what was pushed as the level
            //we passed in, make sure everything that we need to exist exists.
            while (_seeds.Count < (int)SimulationLevel.Count) {
                AddLevel();
            }
        }

        /// <summary>
        /// Resets all random number generators to start over on their current sequences, but maintaining seeds for
        /// the next lower levels so the sequences replay from the point where the current player was pushed.
        /// </summary>
        /// <param name="level"></param>
        public void Reset(SimulationLevel level) {
            // Keeps levels 0 through level, then rebuilds that level's generator from its stored
            // seed. Its sequence, and every child seeded from it, replays from the start.
            while (_seeds.Count > (int)level + 1) {
                RemoveLevel();
            }
            _randomGenerators.Pop();
            _randomGenerators.Push(new Random(_seeds.Peek()));
            //After we removed all RNG streams above what was pushed as the level
            //we passed in, make sure everything that we need to exist exists.
            while (_seeds.Count < (int)SimulationLevel.Count) {
                AddLevel();
            }
        }

        /// <summary>
        /// Takes the seed value from the top of the stack and uses it to create a new RNG at level+1,
        /// in addition to storing that level's initial seed for later.
        /// </summary>
        private void AddLevel() {
            // The draw advances the parent's generator. The order of AddLevel calls therefore
            // affects every later value at that level.
            int randomValue = _randomGenerators.Peek().Next();
            _seeds.Push(randomValue);
            _randomGenerators.Push(new Random(randomValue));
        }

        /// <summary>
        /// Wipes out the RNG stream and seed pushed last to move us back up a level in RNG level.
        /// </summary>
        private void RemoveLevel() {
            _seeds.Pop();
            _randomGenerators.Pop();
        }
    }
}
