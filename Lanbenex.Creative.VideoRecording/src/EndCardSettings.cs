/*
 * Serializable settings holding one inspector reference to a StandardEndCardWidget.
 */
using System;
using UnityEngine;

namespace Lanbenex.Creative.VideoRecording
{
    [Serializable]
    public class EndCardSettings
    {
        [Header("EndCardWidgetArea")]
        [SerializeField] public StandardEndCardWidget standardEndCardWidget;
    }
}
