/*
 * Merges memory blocks whose address ranges touch, within the same slot and region, into fewer,
 * larger blocks. The optimized array is computed lazily on the first GetOptimizedMemory call after
 * construction or after SetOriginalMemory, then cached until a new array is set. Each pass folds
 * blocks into a growing result list, and passes repeat until one no longer reduces the block
 * count.
 */
using System;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin {
    /// <summary>
    /// The purpose of the RapidProMemoryOptimizer is to combine several continuous RapidProMemoryBlocks to a single block for increasing RangeCheck performance.
    /// </summary>
    public class RapidProMemoryOptimizer {
        /// <summary>
        /// False until the optimized array matches the current original array; SetOriginalMemory
        /// resets it.
        /// </summary>
        private bool complete = false;
        private RapidProMemoryBlock[] originalMemory = null;
        private RapidProMemoryBlock[] optimizedMemory = null;
        private readonly object syncRoot = new object();

        /// <summary>
        /// Creates a memory optimizer.
        /// </summary>
        public RapidProMemoryOptimizer(RapidProMemoryBlock[] memory) {
            this.originalMemory = memory;
        }

        /// <summary>
        /// Sets a memory block array. Use this procedure to optimize a new array.
        /// </summary>
        public void SetOriginalMemory(RapidProMemoryBlock[] memory) {
            lock (this.syncRoot) {
                this.originalMemory = memory;
                this.complete = false;
            }
        }
        /// <summary>
        /// Gets the original memory block array.
        /// </summary>
        public RapidProMemoryBlock[] GetOriginalMemory() {
            return this.originalMemory;
        }
        /// <summary>
        /// Gets the optimized memory block array.
        /// The first call starts the optimization.
        /// </summary>
        public RapidProMemoryBlock[] GetOptimizedMemory() {
            // The flag is tested again inside the lock so that two callers who both pass the first
            // test do not both optimize. With no original array, nothing is computed and the field
            // is returned as it stands.
            if (this.complete == false && this.originalMemory != null) {
                lock (this.syncRoot) {
                    if (this.complete == false) {
                        this.optimizedMemory = OptimizeMemory(this.originalMemory);
                        this.complete = true;
                    }
                }
            }
            return this.optimizedMemory;
        }

        private static RapidProMemoryBlock[] OptimizeMemory(RapidProMemoryBlock[] memory) {
            int before;
            int after;
            // One pass can leave touching blocks apart. Take [0,4), [8,12) and [4,8) in one slot
            // and region. The first pass keeps [0,4), adds [8,12) as a new block, then appends
            // [4,8) to make [0,8) and stops at that match, leaving two blocks. The second pass
            // joins them into [0,12), and the third finds nothing to merge, so the loop ends.
            do {
                before = memory.Length;
                memory = OptimizingStep(memory);
                after = memory.Length;
                // a step is complete if optimization is no longer possible
            } while (before > after);
            return memory;
        }
        private static RapidProMemoryBlock[] OptimizingStep(RapidProMemoryBlock[] memory) {
            bool[] optimized = new bool[memory.Length];
            for (int i = 0; i < optimized.Length; i++) {
                optimized[i] = false;
            }
            if (memory == null) {
                return null;
            }
            if (memory.Length == 0) {
                return memory;
            }

            // The first block is rebuilt with a fresh buffer, so appending to it later replaces
            // content on the new block and not on the caller's first block.
            RapidProMemoryBlock[] result = new RapidProMemoryBlock[] {
                new RapidProMemoryBlock(
                    new RapidProMemoryBlockLocation(
                        memory[0].Slot,
                        memory[0].Region,
                        memory[0].Start
                    ),
                    new Byte[memory[0].Content.Length]
                )
            };
            Array.Copy(memory[0].Content, result[0].Content, memory[0].Content.Length);
            optimized[0] = true;

            for (int i = 0; i < memory.Length; i++) {
                if (optimized[i] == false) {
                    // Each remaining block is joined to the first result block it directly follows
                    // or directly precedes. For each result block, a join at the rear is tested
                    // before a join at the front.
                    for (int j = 0; j < result.Length; j++) {
                        if (CheckSequence(result[j], memory[i]) == true) {
                            AppendContentRear(ref result[j], memory[i]);
                            optimized[i] = true;
                            break;
                        } else if (CheckSequence(memory[i], result[j]) == true) {
                            AppendContentAhead(ref result[j], memory[i]);
                            optimized[i] = true;
                            break;
                        }
                    }
                    if (optimized[i] == false) {
                        // if no matching memory block is found then create a new memory block and insert that in the result array
                        Array.Resize(ref result, result.Length + 1);
                        result[result.Length - 1] = memory[i];
                        optimized[i] = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Check whether b follows a.
        /// </summary>
        private static bool CheckSequence(RapidProMemoryBlock a, RapidProMemoryBlock b) {
            // Block b follows a when slot and region match and b starts exactly at a's start plus
            // a's length in bytes. For example, a at 0x100 with 16 bytes is followed by b at
            // 0x110. Overlapping blocks and blocks with gaps are never merged.
            if (a.Location.Region == b.Location.Region &&
                a.Location.Slot == b.Location.Slot &&
                (a.Location.Start + (ulong)(a.Content.Length)) == b.Location.Start) {
                return true;
            }
            return false;
        }
        private static void AppendContentAhead(ref RapidProMemoryBlock linkBlock, RapidProMemoryBlock neighborBlock) {
            Byte[] nc = neighborBlock.Content;
            Byte[] lc = linkBlock.Content;
            Byte[] c = new Byte[nc.Length + lc.Length];
            Array.Copy(nc, c, nc.Length);
            Array.Copy(lc, 0, c, nc.Length, lc.Length);
            linkBlock.Content = c;
            // The neighbour's bytes come first, so the merged block starts where the neighbour
            // started. Slot and region stay the same, since CheckSequence required them to be
            // equal.
            linkBlock.Location = new RapidProMemoryBlockLocation(linkBlock.Location.Slot, linkBlock.Location.Region, neighborBlock.Location.Start);
        }
        private static void AppendContentRear(ref RapidProMemoryBlock linkBlock, RapidProMemoryBlock neighborBlock) {
            Byte[] lc = linkBlock.Content;
            Byte[] nc = neighborBlock.Content;
            Byte[] c = new Byte[lc.Length + nc.Length];
            Array.Copy(lc, c, lc.Length);
            Array.Copy(nc, 0, c, lc.Length, nc.Length);
            // The start stays unchanged because the neighbour's bytes go after the existing ones.
            linkBlock.Content = c;
        }
    }
}
