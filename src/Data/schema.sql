-- 上传到服务器的附件，每个文件一行
CREATE TABLE IF NOT EXISTS attach_file (
    id serial PRIMARY KEY,
    file_name varchar(260) NOT NULL,
    dir_id integer NOT NULL,
    file_size bigint NOT NULL,
    spesies_no varchar(50),
    created timestamp NOT NULL DEFAULT now()
);
