CREATE TABLE cysalinPayeeGroupData
(
    cysalinPayeeNo nvarchar(50) NOT NULL,
    cysalinPayeeKind nvarchar(50) NOT NULL,
    cysalinPayeeGroupNo nvarchar(50) NOT NULL,
    PRIMARY KEY (cysalinPayeeNo, cysalinPayeeKind, cysalinPayeeGroupNo)
);
