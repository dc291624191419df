/*
 * Handler signature taking one DateTime value and returning nothing.
 */
using System;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void DateHandler(DateTime day);
}
