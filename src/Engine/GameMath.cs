using System.Collections.Generic;
using UnityEngine;

namespace Engine
{
    public static class GameMath
    {
        public static double WeaponStartValue = 3.5f;
		public static double WeaponFactor = 3.2f;
		
		static List<double> minionsProduceList = new List<double>();
		
		public static void FillList()
		{
			//fill up the list
			double value = WeaponStartValue;

			// GameManager.Start calls this again on every scene load; a second fill would append
			// and halve the higher tiers once more.
			minionsProduceList.Clear();
			minionsProduceList.Add(value);
			// Adds 505 values after the start value, giving indices 0 to 505, each 3.2 times the
			// one before it.
			for (int i = 0; i < 10 + 145 + 350; i++)
			{
				value *= WeaponFactor;
				minionsProduceList.Add(value);
			}

			// Take one dps per add
			for (int i = 11; i <= 10 + 145 + 350; i++)
			{
				minionsProduceList[i] /= 2;
			}
		}

		public static double GetCoinsAmountMinionProduce(int minionIndex)
		{
			return minionsProduceList[minionIndex];
		}

		public static void SetValueIntoMinionsProduceList(int index, double value)
		{
			minionsProduceList[index] = value;
		}
    }
}
