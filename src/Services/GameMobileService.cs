/*
 * Declares an empty singleton type whose behaviour comes only from Singleton<GameMobileService>.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using VallaTra.Utils;
using VallaTra.Data;

namespace VallaTra.Services
{
    public class GameMobileService : Singleton<GameMobileService>
    {
    }
}
