/*
 * Serializable range that returns random numbers from either a float pair or an int pair. The
 * float pair is used whenever either float bound is nonzero; otherwise the int pair is used.
 */
using UnityEngine;

[System.Serializable]
public class RandomBetweenTwoConst {
	private float min;
	private float max;
	private int iMin;
	private int iMax;

	public RandomBetweenTwoConst() {
		this.min = this.max = 0;
	}

	public RandomBetweenTwoConst(int _min, int _max) {
		this.iMin = _min;
		this.iMax = _max;
	}

	public RandomBetweenTwoConst(float _min, float _max) {
		this.min = _min;
		this.max = _max;
	}

	public float Min {
		get {
			return (this.min != 0) ? this.min : this.iMin;
		}
	}

	public float Max {
		get {
			return (this.max != 0) ? this.max : this.iMax;
		}
	}

	public float Random() {
		if (this.min != 0 || this.max != 0) {
			return UnityEngine.Random.Range(this.min, this.max);
		} else {
			// The int Range excludes the max, so (2, 5) yields 2, 3 or 4.
			return UnityEngine.Random.Range(this.iMin, this.iMax);
		}
	}
}
