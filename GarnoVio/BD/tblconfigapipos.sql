-- Service settings read by CalvoTia.Config.GeneralConfig (port, certificate password, domain).
-- Applied to <exe dir>/BD/SimplitPOS.s3db; the row is written by the README start command or the configurator.
CREATE TABLE IF NOT EXISTS tblconfigapipos (port INTEGER, password TEXT, domain TEXT);
