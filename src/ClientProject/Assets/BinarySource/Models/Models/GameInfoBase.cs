/*
 * Base class holding a private reference to a money change policy.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class GameInfoBase
    {
        private IGameMoneyChangePolicy mMoneyPolicy;

        public GameInfoBase()
        {
        }
    }
}
