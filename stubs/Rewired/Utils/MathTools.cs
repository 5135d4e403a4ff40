// Replacement of the input system's core runtime (not the real library): math helpers.
namespace Rewired.Utils {

    public static class MathTools {

        public static int Clamp(int value, int min, int max) {
            if(value < min) return min;
            if(value > max) return max;
            return value;
        }

        public static float Clamp(float value, float min, float max) {
            if(value < min) return min;
            if(value > max) return max;
            return value;
        }
    }
}
