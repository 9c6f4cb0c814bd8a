/*
 * Maps each SFXParameterKey to the parameter that supplies its value.
 */
using System.Collections.Generic;

public class SoundEffectParameterBag : Dictionary<SFXParameterKey,ISoundEffectParameter> {
}
