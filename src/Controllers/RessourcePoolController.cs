/*
 * Moves the contents of one resource pool into another. TransferPool adds each of the sender's
 * animal counts, resource counts and its border count to the receiver. It records the moved
 * amounts in a new pool that it returns, then zeroes the sender through ResetPool.
 */
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers
{
    public static class RessourcePoolController
    {
        public static RessourcePool TransferPool(RessourcePool sender, RessourcePool receiver)
        {
            RessourcePool transferPool = new RessourcePool();
            foreach (var kvp in sender.Animals)
            {
                transferPool.Animals[kvp.Key] = kvp.Value;
                receiver.Animals[kvp.Key] += kvp.Value;
            }
            foreach (var kvp in sender.Ressources)
            {
                transferPool.Ressources[kvp.Key] = kvp.Value;
                receiver.Ressources[kvp.Key] += kvp.Value;
            }
            transferPool.Borders = sender.Borders;
            receiver.Borders += sender.Borders;
            ResetPool(sender);
            return transferPool;
        }

        /// <summary>
        /// Zeroes wood, stone, reed, the four animal types and borders; any other keys the pool may
        /// hold are left unchanged.
        /// </summary>
        private static void ResetPool(RessourcePool pool)
        {
            pool.Ressources[RessourceType.Wood] = 0;
            pool.Ressources[RessourceType.Stone] = 0;
            pool.Ressources[RessourceType.Reed] = 0;

            pool.Animals[AnimalType.Sheep] = 0;
            pool.Animals[AnimalType.Cow] = 0;
            pool.Animals[AnimalType.Horse] = 0;
            pool.Animals[AnimalType.Pig] = 0;

            pool.Borders = 0;
        }
    }
}
