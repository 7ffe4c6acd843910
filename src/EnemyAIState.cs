/// <summary>
/// Five enemy AI states; an unset field defaults to ArkadanTakipEdiyor, value 0.
/// </summary>
public enum EnemyAIState { ArkadanTakipEdiyor, ArkadanTakipEdiliyor, KafaKafayaGeliyor, DikAciIleGeliyor, Bos }
