/*
 * Names kinds of alliance data; NONE is 0 and MemberListUpdate is 1.
 */
using UnityEngine;

public enum AllianceDataType
{
  NONE,
  MemberListUpdate
}
