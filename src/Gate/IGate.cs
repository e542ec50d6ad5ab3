/*
 * A gate keyed by source id, with required gems, friends and maturity time.
 */
using Belsavel.Game;
using UnityEngine;

namespace Belsavel.Gate
{
    public interface IGate
    {
        int sourceId { get; }
        int requiredGems { get; }
        int requiredFriends { get; }
        int maturityTime { get; }
    }
}
