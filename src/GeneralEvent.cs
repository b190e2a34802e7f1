/// <summary>
/// Delegate signatures for value, map data, payment, health, hurt and player value callbacks.
/// </summary>
public delegate void OnChangeValue(int value);
public delegate void OnChangeMapData(MultiMapData mapData);

public delegate void OnAppPaySuccess();
public delegate void OnAppPayCanceled();
public delegate void OnAppPayFaild();
public delegate void OnAppPayVerifyFaied();

public delegate void OnHealthChange(float healthPercentage);
/// <summary>
/// Passes current and maximum hp separately, so listeners compute any ratio themselves.
/// </summary>
public delegate void OnHurtEvent(UnityEngine.GameObject self, float currentHp, float maxHp);
public delegate void OnPlayerValueChanged(int newValue);
