/*
 * Result strings held as constants: two pairs of plain words and six codes beginning with C.
 * Because they are const, their values are copied into any code that uses them when that code is
 * built.
 */
using System;

namespace SELSALIO.SuperSignQueuing.Common
{
    public static class QueueErrorCode
    {
        public const String SUCCESS = "success";
        public const String FAIL = "fail";

        public const String APPROVAL = "approval";
        public const String DENY = "deny";

        public const String OK = "C200";
        public const String NG = "C500";
        public const String UNAUTHORIZED = "C400";
        public const String DISABLE = "C401";
        public const String PRODUCT_FAIL = "C550";
        public const String CONSUME_FAIL = "C570";
       
    }
}
