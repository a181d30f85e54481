/*
 * Exception for an AmiBroker version below the minimum; its message is always the same fixed text.
 */
using System;

namespace Distribution
{
    public class AmiBrokerBelowMinVersion : ApplicationException
    {
        public override string Message => "The version of AmiBroker is below 6.00.1 which is the minimum version required.";
    }
}
