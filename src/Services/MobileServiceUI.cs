/*
 * An empty component that defines no fields or methods.
 */
using UnityEngine;
using VallaTra.Services;

namespace VallaTra.Services
{
    public class MobileServiceUI : MonoBehaviour
    {
    }
}
