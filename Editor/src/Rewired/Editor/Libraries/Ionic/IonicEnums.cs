/*
 * Enums for building comparison expressions: six operators, each tagged with its symbol through a
 * Description attribute, ways to join conditions, and which of three file timestamps to test.
 */
namespace Rewired.Editor.Libraries.Ionic {

    using System.ComponentModel;

    internal enum ComparisonOperator : int {
        [Description(">")]
        GreaterThan = 0,
        [Description(">=")]
        GreaterThanOrEqualTo = 1,
        [Description("<")]
        LesserThan = 2,
        [Description("<=")]
        LesserThanOrEqualTo = 3,
        [Description("=")]
        EqualTo = 4,
        [Description("!=")]
        NotEqualTo = 5,
    }

    internal enum LogicalConjunction : int {
        NONE = 0,
        AND = 1,
        OR = 2,
        XOR = 3,
    }

    internal enum WhichTime : int {
        atime = 0,
        mtime = 1,
        ctime = 2,
    }
}
