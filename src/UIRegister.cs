/*
 * Declares UIRegister, a component with no fields or behavior, so attaching it does nothing.
 */
using UnityEngine;
using ProtoCode;

public class UIRegister : MonoBehaviour
{
}
