-- Run by the AlarmExtensions migration after dbo.Alarms and the AlarmId columns are created and
-- before the alarm columns of dbo.Strategies are dropped: moves each strategy's alarm into
-- dbo.Alarms and points Strategies, AckEvents, AlarmStates and Labels at it.
INSERT INTO dbo.Alarms (Id, StrategyId, AlarmLifetimeId, SubSystem, SourceName, SourceType, AlarmName, ConditionName,
    Area, Severity, NativeSeverity, AlarmTime, AckPolicyAvailable, LastInstanceId, TimeInAlarm)
SELECT NEWID(), s.Id, s.AlarmLifetimeId, s.SubSystem, s.SourceName, s.SourceType, s.AlarmName, s.ConditionName,
    s.Area, s.Severity, s.NativeSeverity, s.StartTime, 0, s.Id, 0
FROM dbo.Strategies s;

UPDATE s SET s.AlarmId = a.Id
FROM dbo.Strategies s INNER JOIN dbo.Alarms a ON a.StrategyId = s.Id;

UPDATE e SET e.AlarmId = s.AlarmId
FROM dbo.AckEvents e INNER JOIN dbo.Strategies s ON s.Id = e.StrategyId;

UPDATE st SET st.AlarmId = s.AlarmId
FROM dbo.AlarmStates st INNER JOIN dbo.Strategies s ON s.Id = st.StrategyId;

UPDATE l SET l.AlarmId = s.AlarmId
FROM dbo.Labels l INNER JOIN dbo.Strategies s ON s.Id = l.StrategyId;
