using UnityEngine;
using System;

/// <summary>
/// Default Class SoundEffectParameter which handles parameter keys whose value is of type string
/// </summary>
public class SoundEffectParameter<T> : ISoundEffectParameter{

    SFXParameterKey _sfxParamKey;
    
    bool _alwaysUpdate = true;//most parameters change throughout the life of the soundeffect, so they will update prior to being played
    bool _needsUpdate = true;// _alwaysUpdate or this means the param is ready to be updated
    T _paramValue;

    /// <summary>
    /// All children must implement a such a delegate that will provide the value for the params each time they are queried.
    /// </summary>
    public GetParameterValueDelegate<T> GetParamValue;


    /// <summary>
    ///  Constructor for param that gets its value from a delegate
    /// </summary>
    /// <param name="sfxParamKey">The key for this parameter</param>
    /// <param name="updateAlwaysRequired">Whether or not the param must update its value each time it gets played.</param>
    public SoundEffectParameter(SFXParameterKey sfxParamKey, bool updateAlwaysRequired){
        _sfxParamKey = sfxParamKey;
        _alwaysUpdate = updateAlwaysRequired;

        AssignUpdateDelegateMethod();
        // The provider must have set GetParamValue by now, because the constructor reads the first
        // value straight away.
        _paramValue = GetParamValue();
    }

    /// <summary>
    /// Provides the key for this parameter
    /// </summary>
    public SFXParameterKey SFXParamKey{
        get{ return _sfxParamKey; }
        set { _sfxParamKey = value; }
    }

    /// <summary>
    /// Provides the value for this parameter (as type T, which in most cases shouldn't require casting)
    /// </summary>
    public T ParamValue{
        get {
            // This re-queries only while _needsUpdate is set. It starts true, and only the
            // NeedsUpdate setter clears it. AlwaysUpdate plays no part in this getter.
            if(_needsUpdate) {
                _paramValue = GetParamValue();
            }
            return _paramValue;
        }
        set { _paramValue = value; }
    }

    /// <summary>
    /// Provides whether or not the param is one that requires a value update before each time it plays.
    /// </summary>
    public bool AlwaysUpdate{
        get { return _alwaysUpdate; }
        set { _alwaysUpdate = value; }
    }

    /// <summary>
    /// Determines if this parameter needs to have a new value retrieved.  This is the getter that
    /// the controller requires, which returns whether or not it needs an update or always updates.
    /// The setter just sets the "_needsUpdate" property that was passed in.
    /// </summary>
    public bool NeedsUpdate
    {
        // The controller sees true whenever the parameter always updates, whatever was last
        // assigned to NeedsUpdate.
        get { return _alwaysUpdate || _needsUpdate; }
        set { _needsUpdate = value; }
    }


    #region helpers

    /// <summary>
    ///  This function assiciates the proper call to the return value method depending on the type that was passed in
    /// </summary>
    private void AssignUpdateDelegateMethod() {
        // Logged at NO_LOG level.
        AudioHelper.logMsg("SoundEffectParameter.AssignUpdateDelegateMethod type: " + this.GetType().ToString().ToLower(), AudioHelper.AUDIO_LOG_LEVEL.NO_LOG);
        // This matches the lowercased runtime name of the closed generic type. For example,
        // SoundEffectParameter<float> gives "soundeffectparameter`1[system.single]". Renaming the
        // class or adding a supported T means updating these strings. Any other T, string
        // included, takes the default branch.
        switch(this.GetType().ToString().ToLower()) {
            case "soundeffectparameter`1[system.single]":

                SoundEffectParameterProvider.AssignUpdateDelegateMethod(this as SoundEffectParameter<float>);

                break;
            case "soundeffectparameter`1[unityengine.vector3]":
                
                SoundEffectParameterProvider.AssignUpdateDelegateMethod(this as SoundEffectParameter<Vector3>);

                break;
            case "soundeffectparameter`1[system.int32]":

                SoundEffectParameterProvider.AssignUpdateDelegateMethod(this as SoundEffectParameter<int>);

                break;
            case "soundeffectparameter`1[system.object]":

                SoundEffectParameterProvider.AssignUpdateDelegateMethod(this as SoundEffectParameter<object>);

                break;
            default:

                SoundEffectParameterProvider.AssignUpdateDelegateMethod(this as SoundEffectParameter<string>);

                break;
        }
    }

    #endregion

}
