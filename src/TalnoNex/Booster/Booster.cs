using System;
using UnityEngine;
namespace TalnoNex.Booster{
	[Serializable]
	public class Booster {
		public string boosterName;
		public string ID;
		public string description;
		public BoosterType boosterType;
		public int level;
		public Sprite image;

		/// <summary>
		/// Fractional bonus: GoldController multiplies gold by 1 + value for FishingGoldEarn boosters.
		/// </summary>
		public float value;
		public double cost;
	}
}
