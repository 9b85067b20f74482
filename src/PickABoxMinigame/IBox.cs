/*
 * Box contract: receives a reward, reacts to game start and pick, exposes objects.
 */
using UnityEngine;

namespace PickABoxMinigame {

    public interface IBox {

        void SetReward (object reward);

        void OnGameStart ();

        void OnPick ();

        GameObject GetRewardGO ();

        GameObject GetBoxGO ();

        object GetRewardValue ();

    }
}
