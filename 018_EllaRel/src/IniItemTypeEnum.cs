/// <summary>
/// Selects which items to get: keys, values, or keys with values.
/// </summary>
internal enum IniItemTypeEnum {
   GetKeys,
   GetValues,
   GetKeysAndValues
};
