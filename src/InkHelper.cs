/// <summary>
/// Static conversions from path points and drawn vertices to ink, and from a used-ink fraction to 1
/// to 3 stars, or -1 for a negative input.
/// </summary>
public class InkHelper {

	public static int TutorialPathPointToInk(int tutorialPathPoints){
		return (int) (tutorialPathPoints * 2.5);
	}

	public static int usedInkToStars(float usedInk){
		if (usedInk < 0) {
			return -1;
		}

		float rate = 1 - usedInk;

		if (rate > 0.66) {
			return 3;
		}

		if (rate > 0.33) {
			return 2;
		}

		return 1;
	}

	public static int drawingManagerLineToInk(int lineCount){
		return lineCount * 2;
	}
}
