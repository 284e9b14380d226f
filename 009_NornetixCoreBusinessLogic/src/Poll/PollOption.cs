/*
 * One answer choice of a poll, with type, caption and value.
 */
using System;

namespace Nornetix.Core.BusinessLogic.Poll;
public class PollOption
{
    public int Id { get; set; }
    public PollOptionType Type { get; set; }
    public string Caption { get; set; }
    public int Value { get; set; }
}
