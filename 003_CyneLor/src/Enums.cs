/*
 * Groups three enums: Require, whose Error value of -1 sits below its three non-negative states;
 * Rot, whose values equal the rotation angle in degrees so casting to int gives the angle; and
 * RotateFlip, a left or right direction.
 */
namespace CyneLor
{
    class Enums
    {
        public enum Require
        {
            Error = -1,
            /// <summary>
            /// 不要(mng.configに何もない)
            /// </summary>
            NoNeed = 0,
            /// <summary>
            /// maintenance期間内
            /// </summary>
            Required = 1,
            /// <summary>
            /// プログラムバージョン超え
            /// </summary>
            MajorVersionUp = 2,
        }

        public enum Rot
        {
            deg0 = 0,
            deg90 = 90,
            deg180 = 180,
            deg270 = 270,
        }

        public enum RotateFlip
        {
            Left = 1,
            Right = 2,
        }
    }
}
